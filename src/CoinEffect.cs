using UnityEngine;

public class CoinEffect : MonoBehaviour {
	private RectTransform rt;
	private Vector2 parentTile;
	private Vector2 unitVector;
	private float lastTime;
	public float speed;
	private RectTransform coin;
	private bool up = true;

	//Places the effect at the given tile position and shows it.
	public Vector2 parentTileGetSet{
		get{ return parentTile; }
		set{parentTile = value;
			// rt is only assigned here, so set this before coinGetSet and before the first Update.
			rt = gameObject.GetComponent<RectTransform> ();
			rt.position = value;
			gameObject.SetActive (true);
			Debug.Log (value);
		}
	}

	//Inputs the target RectTransform and works out the direction to fly in.
	public RectTransform coinGetSet{
		get{ return coin; }
		set{ coin = value;
			//See which side of the effect the target is on
			if (value.position.y - rt.position.y < 0) {
				up = false;
			}

			//get Unit vector.
			unitVector = (coin.position - rt.position)/Vector2.Distance(coin.position,rt.position);
		}
	}

	void Start(){
		lastTime = Time.realtimeSinceStartup;
	}

	// Update is called once per frame
	void Update () {
		//Distance to move this frame
		float distanceMoving = (Time.realtimeSinceStartup - lastTime)*speed;
		// Real time ignores Time.timeScale; a 0.02 s frame at speed 500 moves 10 units.
		rt.Translate(unitVector * distanceMoving);
		// Passing the target's height in the flight direction counts as arrival.
		if ((rt.position.y - coin.position.y > 0 && up) || (rt.position.y - coin.position.y < 0 && !up)) {
			Destroy (gameObject);

		}


		lastTime = Time.realtimeSinceStartup;
	}
}
