/*
 * Shows one randomly chosen decoration on a background tile and slides tiles sideways to swap
 * scenes. On Start the four sprite slots are filled in enum order and one part is picked; a tile
 * that starts away from x = 0 slides toward the centre. When a resting tile sees Space, it spawns
 * a fresh tile at the right edge, registers it as GameController.Instance.Background, and slides
 * itself out to the left. Once there it destroys itself. The new tile's own Start sees x = 17.5,
 * so it slides in.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    public SpriteRenderer backgroundBannerSprite;
    public SpriteRenderer backgroundCobwebSprite;
    public SpriteRenderer backgroundFootstepsSprite;
    public SpriteRenderer backgroundSkullSprite;
	private SpriteRenderer[] backgroundSprites;
	public BackgroundParts part;

    
    public GameObject backgroundPrefab;
    private float transitionSpeed = 40.0f;
    private bool move = false;
    private Vector3 inPosition = new Vector3(17.5f, 0f, 0f);
    private Vector3 targetPosition = new Vector3(0f, 0f, 0f);
    private Vector3 outPosition = new Vector3(-17.5f, 0f, 0f);

    public enum BackgroundParts
    {
	    Banner, Cobweb, Footsteps, Skull
    }


    void Start()
    {
	    // Sized by the enum and indexed by its values, so every BackgroundParts member needs a
	    // sprite assigned below; RandomizeBackground touches every slot.
	    backgroundSprites = new SpriteRenderer[System.Enum.GetNames(typeof(BackgroundParts)).Length];
	    backgroundSprites[(int) BackgroundParts.Banner] = backgroundBannerSprite;
	    backgroundSprites[(int) BackgroundParts.Cobweb] = backgroundCobwebSprite;
	    backgroundSprites[(int) BackgroundParts.Footsteps] = backgroundFootstepsSprite;
	    backgroundSprites[(int) BackgroundParts.Skull] = backgroundSkullSprite;
	    // Must come after the array is filled, since it indexes every slot.
	    RandomizeBackground();
	    Debug.Log(part);
        // A tile spawned by CreateTransition sits at x = 17.5, which rounds to a nonzero value, so
        // it takes the move branch.
        if (Mathf.RoundToInt(transform.position.x) == 0)
        {
            transform.position = new Vector3(0f, 0f, 0f);
            Debug.Log("in the right position");
        }
        else
        {
            move = true;
            Debug.Log("gotta start moving");
        }
    }

    void Update()
    {
        if (move)
        {
            // At 40 units per second, covering the 17.5-unit distance takes about 0.44 s.
            float step = transitionSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, step);
        }
        // MoveTowards returns the target exactly once it is within one step, so the exact float
        // comparison does fire.
        if (transform.position.x == targetPosition.x && move)
        {
            transform.position = targetPosition;
            Debug.Log("in the right position");
            move = false;
            // Only the outgoing tile has outPosition as its target, so only it is destroyed; an
            // incoming tile stays at the centre.
            if (targetPosition == outPosition)
            {
                Destroy(gameObject);
            }
        }
        // Blocks a new transition while this tile is still sliding.
        if (Input.GetKeyDown("space") && !move)
        {
            CreateTransition();
        }
    }

    public void CreateTransition()
    {
	    GameObject transPrefab = Instantiate(backgroundPrefab, inPosition, transform.rotation);
	    Background background = transPrefab.GetComponent<Background>();
	    // The new tile is registered before this one leaves, so GetEnvironment callers immediately
	    // read the new tile's part.
	    GameController.Instance.Background = background;

        targetPosition = outPosition;
        move = true;
    }

    private void RandomizeBackground()
    {
	    // Next(n) returns 0 to n - 1, so each of the four parts can be chosen.
	    part = (BackgroundParts) RandomHelper.Random.Next(System.Enum.GetNames(typeof(BackgroundParts)).Length);
	    for (int i = 0; i < System.Enum.GetNames(typeof(BackgroundParts)).Length; i++)
	    {
		    // Exactly one decoration stays active: the one whose index equals the chosen part.
		    backgroundSprites[i].gameObject.SetActive((int) part == i);
	    }

    }
}
