/*
 * Patrols an enemy between two waypoints and restarts the level when it touches the player. Update
 * turns back once x passes rightWayPoint or drops below leftWayPoint. The Move methods set both
 * the sprite's facing and its horizontal velocity. On contact with the Player tag it plays the
 * crash sound, shows panelGameOver and reloads the current level one second later. The gameOver
 * flag keeps repeated contacts from queuing more reloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class enfermera : MonoBehaviour
{

	public float moveSpeed = 3f;
	private Vector3 localScale;
    private Rigidbody2D rg;
    public Transform leftWayPoint;
    public Transform rightWayPoint;
	private bool movingRight = true;
	private Scene m_Scene;
    public GameObject panelGameOver;
    public bool gameOver = false;

    void Start()
	{
		localScale = transform.localScale;
        rg = GetComponent<Rigidbody2D>();
    }

	void Update()
	{
		if (transform.position.x > rightWayPoint.position.x)
		{
			movingRight = false;
		}
		if (transform.position.x < leftWayPoint.position.x)
		{
			movingRight = true;
		}
		if (movingRight)
		{
			MoveRight();
		}
		else
		{
			MoveLeft();
		}
	}

    public void MoveRight()
    {
        movingRight = true;
        // The x scale of ±1 also gives the velocity its sign. With moveSpeed 3, velocity is +3
        // here and −3 in MoveLeft.
        localScale.x = 1;
        transform.localScale = localScale;
        rg.velocity = new Vector2(localScale.x * moveSpeed, rg.velocity.y);
    }
    public void MoveLeft()
    {
        movingRight = false;
        localScale.x = -1;
        transform.localScale = localScale;
        rg.velocity = new Vector2(localScale.x * moveSpeed, rg.velocity.y);
    }

    public void OnTriggerEnter2D(Collider2D obj)
    {
        if (obj.gameObject.CompareTag("Player"))
        {
            if (!gameOver)
            {
                gameOver = true;
                obj.GetComponent<personajeSonido>().Choque();
                Invoke("GameOver", 1f);
                panelGameOver.SetActive(true);
            }
            
        }
    }
    public void GameOver()
    {
        m_Scene = SceneManager.GetActiveScene();
        if (m_Scene.name == "Level1")
        {
            SceneManager.LoadScene("Level1");
        }
        else if (m_Scene.name == "Level2")
        {
            SceneManager.LoadScene("Level2");
        }
        else if (m_Scene.name == "Level3")
        {
            SceneManager.LoadScene("Level3");
        }
    }
}
