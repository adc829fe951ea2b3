/*
 * Reads keys each frame. The down arrow mirrors the ninja's height across y = 0 to switch lanes.
 * Space casts a ray to the right, as long as the four range bands added together, and destroys any
 * Obstacle it hits. The editor gizmos draw those same bands end to end along +x.
 */
using UnityEngine;

public class Ninja : MonoBehaviour {

	public float slashRange = 1f;
	public float closeRange = 0.5f;
	public float tooCloseRange = 0.2f;
	public float farRange = 2f;

	// Update is called once per frame
	public void Update () {
		bool lanePressed = Input.GetKeyDown(KeyCode.DownArrow);
		bool slashPressed = Input.GetKeyDown (KeyCode.Space);

		if (lanePressed)
			ChangeLane ();

		if (slashPressed)
			SlashLane ();

	}

	public void ChangeLane()
	{
		// Negating y flips between two lanes set evenly above and below zero; a ninja at y = 0
		// stays where it is.
		transform.position = new Vector3 (transform.position.x, -transform.position.y, transform.position.z);
	}

	public void SlashLane()
	{
        RaycastHit hit;

        // With the default values, 0.2 + 0.5 + 1 + 2 gives a reach of 3.7 units.
        float range = tooCloseRange + closeRange + slashRange + farRange;

		if(Physics.Raycast(transform.position, Vector3.right, out hit, range))
		{
            Obstacle o = hit.collider.GetComponent<Obstacle>();

            if (o)
                o.OnHit();
		}
    }



    public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Vector3 point1 = transform.position;
		Vector3 point2 = transform.position + Vector3.right * tooCloseRange;
		Gizmos.DrawLine(point1,point2);

		Gizmos.color = Color.yellow;
		point1 = point2 + Vector3.right * closeRange;
		Gizmos.DrawLine(point2, point1);

		Gizmos.color = Color.green;
		point2 = point1 + Vector3.right * slashRange;
		Gizmos.DrawLine(point1,point2);

		Gizmos.color = Color.blue;
		point1 = point2 + Vector3.right * farRange;
		Gizmos.DrawLine(point2,point1);
	}
}
