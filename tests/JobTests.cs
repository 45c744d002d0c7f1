/*
 * Plays each scene of the example through Program.Setup, Engine.Open and Program.Run, as typed
 * input would, and checks the results. Each test reads two things. One is the printed lines, whose
 * times At extracts. The other is the live objects of the current scene, which Find reaches. Every
 * Play restarts time at 0 and rebuilds the scene, and More continues in whatever scene is open.
 * Because the engine's state is static, the tests cannot run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of shared/JOBS.md, played through the example's scenes and typed lines.</summary>
public class JobTests
{
    /// <summary>Opens a scene as the program does and plays typed lines; returns what was printed.</summary>
    static string Play(bool movimiento, string scene, params string[] lines)
    {
        // Registering again overwrites every scene builder, so the scenes follow this test's
        // choice of movement script.
        Program.Setup(movimiento);
        Engine.Open(scene);
        return More(lines);
    }

    static string Play(string scene, params string[] lines) => Play(false, scene, lines);

    /// <summary>Plays more typed lines in the scene that is open.</summary>
    static string More(params string[] lines)
    {
        var output = new StringWriter();
        // Console output is redirected again on each call, so the returned text holds only what
        // these lines printed.
        Console.SetOut(output);
        foreach (var line in lines) Program.Run(line);
        return output.ToString();
    }

    /// <summary>
    /// Only objects of the scene now open are searched. A name that is not there makes First throw.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    static Transform Player => Find("player").transform;
    static MovePlayer Move => Find("player").GetComponent<MovePlayer>();
    static Animator Animator => Find("player").GetComponent<Animator>();

    /// <summary>The time of the first printed line that ends with what.</summary>
    static double At(string output, string what) =>
        double.Parse(Regex.Match(output, @"\[([\d.]+)\] " + Regex.Escape(what) + "\n").Groups[1].Value);

    [Fact]
    public void MenuShowsTheComicThenLoadsLevel1()
    {
        // 525 empty frames of 0.02 s last 10.5 s, just long enough for the level load.
        var output = Play("Menu", "click OnPlay", "525");
        Assert.Equal(0.02, At(output, "shows comicImage1"));
        for (int image = 2; image <= 7; image++)
        {
            // A new image every 1.5 s, each hiding the one before it: image 2 at 1.5, up to image
            // 7 at 9.
            Assert.Equal(1.5 * (image - 1), At(output, "shows comicImage" + image), 2);
            Assert.Equal(1.5 * (image - 1), At(output, "hides comicImage" + (image - 1)), 2);
        }
        Assert.Equal(10.5, At(output, "loads Level1"), 2);
        Assert.Contains("] quits", Play("Menu", "click OnExit"));
    }

    [Fact]
    public void PlayerWalksTurnsStopsAndJumpsOnlyFromTheGround()
    {
        // At 0.02 s a frame, 51 frames span 1.02 s, and the test expects x 5 to one decimal.
        Play("Level1", "RightArrow 51");
        Assert.Equal(5, Player.position.x, 1);
        Assert.Equal(1, Player.localScale.x);
        // The empty frame releases LeftArrow. The ten frames after it must leave x unchanged,
        // which shows the player has stopped.
        More("LeftArrow 10", "1");
        var stopped = Player.position.x;
        More("10");
        Assert.InRange(stopped, 3.9, 4.1);
        Assert.Equal(stopped, Player.position.x);
        Assert.Equal(-1, Player.localScale.x);
        More("Jump", "40");
        Assert.True(Player.position.y > 1 && Animator.GetBool("IsJumping"));
        // This press comes while the player is still above y 1. After it the player must be back
        // at y 0, with the jump flag off.
        More("Jump", "60");
        Assert.Equal(0, Player.position.y, 2);
        Assert.False(Animator.GetBool("IsJumping"));
        // Pressed from the ground, the third jump lifts the player above 0.5.
        More("Jump", "10");
        Assert.True(Player.position.y > 0.5);
    }

    [Fact]
    public void CrouchSlowsThePlayerAndStandingUpRestoresWalking()
    {
        Play("Level1", "Crouch 10");
        Assert.Equal(2, Move.speedForce);
        Assert.False(Move.colliderToDisable.enabled);
        // A jump pressed while crouching must not leave the ground.
        More("Jump", "20");
        Assert.Equal(0, Player.position.y, 2);
        // With no key held, Crouch is released and standing restores speed 5 and the upper box.
        More("10");
        Assert.Equal(5, Move.speedForce);
        Assert.True(Move.colliderToDisable.enabled);
        Assert.False(Animator.GetBool("IsCrouching"));
    }

    [Fact]
    public void LowCeilingHoldsTheCrouchUntilThePlayerLeavesIt()
    {
        // Walking right carries the player under the ceiling, which spans x 10 to 16, where the
        // crouch must come on by itself.
        Play("Level1", "RightArrow 120");
        Assert.True(Animator.GetBool("IsCrouching") && !Move.colliderToDisable.enabled);
        // Still under the ceiling, jumping and releasing Crouch must leave the player on the
        // ground and crouched.
        More("Jump", "20", "Crouch RightArrow 10", "RightArrow 10");
        Assert.Equal(0, Player.position.y, 2);
        Assert.True(Animator.GetBool("IsCrouching"));
        Assert.Equal(2, Move.speedForce);
        // 150 more frames take the player past x 16, where it must stand up again.
        More("RightArrow 150");
        Assert.False(Animator.GetBool("IsCrouching"));
        Assert.Equal(5, Move.speedForce);
        Assert.True(Move.canJump && Move.colliderToDisable.enabled);
    }

    [Fact]
    public void MovimientoRunsSmoothlyAndJumpsOnlyFromTheGround()
    {
        var output = Play(true, "Level1", "RightArrow 50");
        Assert.InRange(Player.position.x, 7, 8);
        More("LeftArrow 5");
        Assert.Equal(-1, Player.localScale.x);
        // The output is joined so that the landing sound can be counted over both jumps. The
        // second press comes mid-air and must not add a second landing.
        output += More("10", "Jump", "10", "Jump", "100");
        Assert.Equal(0, Player.position.y, 2);
        Assert.False(Animator.GetBool("IsJumping"));
        Assert.Single(Regex.Matches(output, "plays aterrizar"));
    }

    [Fact]
    public void MovimientoCrouchIsHeldUnderTheCeiling()
    {
        Play(true, "Level1", "Crouch 2");
        Assert.True(Animator.GetBool("IsCrouching"));
        var controller = Find("player").GetComponent<CharacterController2D>();
        // Reads the same private field that Program sets through Serialize.
        var upper = (Collider2D)typeof(CharacterController2D).GetField("m_CrouchDisableCollider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);
        Assert.False(upper.enabled);
        // 250 frames of crouched walking must end between x 14 and 15, under the ceiling.
        More("Crouch RightArrow 250");
        Assert.InRange(Player.position.x, 14, 15);
        More("RightArrow 10");
        Assert.True(Animator.GetBool("IsCrouching"));
        More("RightArrow 50");
        Assert.False(Animator.GetBool("IsCrouching"));
    }

    [Fact]
    public void NotebookOpensTheDoorToTheNextLevel()
    {
        // Times are checked against the printed pickup and door sounds, so they hold wherever
        // along the walk those happen.
        var output = Play("Level1", "RightArrow 185", "Jump RightArrow", "RightArrow 200", "150");
        var taken = At(output, "plays recordar");
        Assert.Equal(taken, At(output, "hides libreta"));
        Assert.Equal(taken + 0.5, At(output, "shows panelLibreta"), 2);
        Assert.Equal(taken + 2, At(output, "hides panelLibreta"), 2);
        var opened = At(output, "plays PuertaAbierta");
        Assert.Equal(opened + 1, At(output, "shows puertaabierta"), 2);
        Assert.Equal(opened + 2.5, At(output, "loads Level2"), 2);
    }

    [Fact]
    public void DoorWithoutTheNotebookStaysClosed()
    {
        Play("Level1");
        // Places the player at x 32, two units before the closed door at 34, without the notebook.
        Player.localPosition = new Vector3(32, 0, 0);
        var output = More("RightArrow 30", "200");
        // Walking into the door must play the closed-door sound exactly once.
        Assert.Single(Regex.Matches(output, "plays PuertaCerrada"));
        Assert.Equal(At(output, "plays PuertaCerrada") + 1.5, At(output, "hides panelNoLibreta"), 2);
        Assert.DoesNotContain("loads", output);
    }

    [Theory]
    [InlineData("Level2", "Level3")]
    [InlineData("Level3", "Victory")]
    public void LevelsFollowInOrder(string level, string next)
    {
        Play(level);
        // Marks the notebook as taken directly, skipping the pickup.
        Find("player").GetComponent<CharacterAction>().libreta = true;
        Player.localPosition = new Vector3(32, 0, 0);
        Assert.Contains("loads " + next, More("RightArrow 30", "150"));
    }

    [Fact]
    public void TimerIsRefilledOnceByTheNotebook()
    {
        // 500 frames are 10 s of a 30 s timer, so the bar should stand at 20/30, about 0.67.
        Play("Level1", "500");
        Assert.Equal(20f / 30, Find("slider").GetComponent<UnityEngine.UI.Slider>().value, 2);
        More("RightArrow 60", "100");
        Assert.InRange(Find("slider").GetComponent<UnityEngine.UI.Slider>().value, 0.9, 0.95);
    }

    [Fact]
    public void TimeRunningOutEndsTheGameAndReloadsTheLevel()
    {
        // 1600 frames are 32 s, past the 30 s timer.
        var output = Play("Level1", "1600");
        Assert.Equal(At(output, "shows panelGameOver") + 1, At(output, "loads Level1"), 2);
        Assert.Contains("loads Victory", More("y"));
    }

    [Fact]
    public void NursePatrolsAndCatchesThePlayerOnce()
    {
        Play("Level1");
        var nurse = Find("enfermera").transform;
        float right = 0, left = 99;
        // Steps one frame at a time to record the furthest points the nurse reaches on either
        // side.
        for (int frame = 0; frame < 300; frame++)
        {
            More("1");
            right = Math.Max(right, nurse.position.x);
            left = Math.Min(left, nurse.position.x);
        }
        Assert.InRange(right, 28, 28.1);
        Assert.InRange(left, 21.9, 22);
        // Puts the player 1.2 units left of the nurse, then walks right into it.
        Player.localPosition = new Vector3(nurse.position.x - 1.2f, 0, 0);
        var output = More("RightArrow 10", "60");
        Assert.Single(Regex.Matches(output, "plays choqueConEnfermera"));
        Assert.Equal(At(output, "shows panelGameOver") + 1, At(output, "loads Level1"), 2);
    }

    [Fact]
    public void PauseMenuTogglesContinuesDonatesAndExits()
    {
        // A key counts as pressed only in a frame after one where it was not held. The empty frame
        // between the two Escapes lets the second press register.
        var output = Play("Level1", "Escape", "1", "Escape");
        // The newline keeps names such as panelGameOver or panelLibreta from matching.
        Assert.Contains("shows panel\n", output);
        Assert.Contains("hides panel\n", output);
        Assert.Contains("shows panel\n", More("1", "Escape"));
        Assert.Contains("hides panel\n", More("click OnContinue"));
        // After 4 s of play and a click on OnDonate, the printed timer must read 1.00 one frame
        // later.
        Assert.Contains("timer=1.00", More("200", "click OnDonate", "1"));
        Assert.Contains("] quits", More("click OnExit"));
    }

    [Fact]
    public void VictoryPlaysAgainOrExits()
    {
        Assert.Contains("loads Level1", Play("Victory", "click OnPlayAgain", "1"));
        var output = Play("Victory", "click OnExit");
        Assert.Contains("] sali\n", output);
        Assert.Contains("] quits", output);
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Play("Level1", "RightArrow 30", "Jump", "10");
        var camera = Find("camera").transform.position;
        // The camera must sit exactly at the player's x, 3 above the player, at depth -10.
        Assert.Equal((Player.position.x, Player.position.y + 3, -10f), (camera.x, camera.y, camera.z));
    }
}
