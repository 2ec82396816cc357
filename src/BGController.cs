/*
 * Moves a background sprite with the camera at a fraction of the camera's horizontal movement. It
 * also shifts the sprite's anchor by one sprite width whenever the camera's unscrolled remainder
 * passes a width beyond it.
 */
using UnityEngine;

public class BGController : MonoBehaviour
{
    private float startPos;
    private float length;
    public GameObject cam;
    public float parallaxEffect;

    void Start()
    {
        startPos = transform.position.x;
        length = GetComponent<SpriteRenderer>().bounds.size.x;
    }

    private void FixedUpdate()
    {
        var bgMoved = cam.transform.position.x * parallaxEffect;
        var actualMove = cam.transform.position.x * (1 - parallaxEffect);

        transform.position = new Vector3(startPos + bgMoved, transform.position.y, transform.position.z);

        // With parallaxEffect 0.5 and the camera at x=30, the sprite sits at startPos+15, and the
        // other 15 is checked against startPos±length.
        if (actualMove > startPos + length)
        {
            startPos += length;
        }
        else if (actualMove < startPos - length)
        {
            startPos -= length;
        }
    }
}
