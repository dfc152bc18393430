/*
 * Moves a tutorial arrow back and forth along its pointing direction. Start computes the far point
 * len units from the start position. Update slides toward it for `second` seconds, snaps there,
 * then slides back the same way, repeating.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_Arrow : MonoBehaviour {
    public float len;
    public float second;

    private float time_elapsed;
    private Image image;
    private RectTransform rectra;
    private float rad;
    private Vector3 start;
    private Vector3 goal;
    private Vector3 plus_pos;
    private bool back;

	// Use this for initialization
	void Start () {
        image = GetComponent<Image>();

        rectra = GetComponent<RectTransform>();
        // Subtracting 90 degrees makes a z rotation of 0 travel straight down: cos(-90°) is 0 and
        // sin(-90°) is -1, so len 20 puts goal 20 units below start.
        rad = (rectra.localEulerAngles.z - 90) * Mathf.Deg2Rad;
        Debug.Log("Rotate: " + rectra.localEulerAngles.z);
        start = rectra.localPosition;
        goal = start + new Vector3(len * Mathf.Cos(rad), len * Mathf.Sin(rad), 0);
        plus_pos = (goal - start) / second;

        back = true;
	}
	
	// Update is called once per frame
	void Update () {
        float delta_time = Time.deltaTime;
        time_elapsed += delta_time;

        // While back is true the arrow heads to goal; the snap at each end absorbs drift from
        // summing per-frame steps.
        if (back) {
            if (time_elapsed < second) {
                rectra.localPosition += plus_pos * delta_time;
            } else {
                rectra.localPosition = goal;
                time_elapsed = 0;
                back = false;
            }
        } else {
            if (time_elapsed < second) {
                rectra.localPosition -= plus_pos * delta_time;
            } else {
                rectra.localPosition = start;
                time_elapsed = 0;
                back = true;
            }
        }
	}
}
