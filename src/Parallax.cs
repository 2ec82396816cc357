/*
 * Makes an endlessly scrolling strip. It places a copy of the container one width to each side,
 * then sets the object's position each frame from elapsed time wrapped to that width. The jump
 * back to the start lines up with a copy taking the original's place.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    [SerializeField] private Transform container;
    
    [SerializeField] private float moveSpeed;
    [SerializeField] private bool scrollLeft;

    private float totalWidth;
    private Vector3 startPosition;

    private void Start()
    {
        //Try to get the container if it isn't already assigned
        if (container == null)
        {
            // Falls back to the first child; this requires at least one child.
            container = transform.GetChild(0);
        }
        
        startPosition = transform.position;
        totalWidth = CalculateContainerWidth();

        var leftContainer = Instantiate(container.gameObject, transform);
        var rightContainer = Instantiate(container.gameObject, transform);
        
        // The copies sit one container width to either side, so the strip has a neighbour
        // whichever way it scrolls.
        leftContainer.transform.localPosition = new Vector3(-totalWidth, 0, 0);
        rightContainer.transform.localPosition = new Vector3(totalWidth, 0, 0);
    }

    private void Update()
    {
        var direction = scrollLeft ? Vector3.left : Vector3.right;
        
        //Move the whole thing
        transform.Translate( moveSpeed * Time.deltaTime * direction);

        // Repeat wraps the distance into 0 to totalWidth: at speed 2, width 20 and time 12, the
        // offset is 4; at time 10 it returns to 0.
        var offset = Mathf.Repeat(Time.time * moveSpeed, totalWidth);
        
        transform.position = startPosition + direction * offset;
    }

    //We use this method to get the entire width of the container
    private float CalculateContainerWidth()
    {
        // Starting at the extremes lets the first sprite set both bounds.
        var minX = float.MaxValue;
        var maxX = float.MinValue;

        var spriteRenders = container.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spriteRenderer in spriteRenders)
        {
            minX = Mathf.Min(minX, spriteRenderer.bounds.min.x);
            maxX = Mathf.Max(maxX, spriteRenderer.bounds.max.x);
        }
        
        // The world-space span is divided by the container's x scale: a span of 40 at scale 2
        // gives 20.
        return (maxX - minX) / container.localScale.x;
    }
}
