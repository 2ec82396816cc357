/*
 * Shows a sprite array a page at a time in a fixed set of UI Image slots, starting on page 0 at
 * Start. NextPage and PreviousPage move currentPage with wrap-around and then call UpdatePage.
 * UpdatePage fills the slots from index currentPage * imagesPerPage and hides any slot that falls
 * past the end of the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gallery : MonoBehaviour
{
    public Sprite[] allImages; // Gallery Image
    private int imagesPerPage = 4;
    private int currentPage = 0;

    public Image[] slots; // Display field

    void Start()
    {
        UpdatePage();

    }
    public void NextPage()
    {
        // Ten images at 4 per page gives 3 pages, maxPage 2; with no images maxPage is -1 and
        // paging stays at 0.
        int maxPage = Mathf.CeilToInt((float)allImages.Length / imagesPerPage) - 1;
        currentPage++;
        if (currentPage > maxPage)
        {
            currentPage = 0;
        }
        UpdatePage();
    }


    public void PreviousPage()
    {
        int maxPage = Mathf.CeilToInt((float)allImages.Length / imagesPerPage) - 1;
        currentPage--;
        if (currentPage < 0)
        {
            // Stepping back from page 0 wraps to the last page, for example page 2 with ten
            // images; with no images maxPage is -1 and Max keeps the page at 0.
            currentPage = Mathf.Max(maxPage, 0);
        }
        UpdatePage();
    }

    void UpdatePage()
    {
        int index = currentPage * imagesPerPage;

        for (int i = 0; i < slots.Length; i++)
        {
            int currentImageIndex = index + i;
            if (currentImageIndex < allImages.Length)
            {
                slots[i].sprite = allImages[currentImageIndex];
                slots[i].gameObject.SetActive(true);
            }
            else
            {
                // With ten images on page 2, index starts at 8, so slots 0 and 1 show images 8 and
                // 9 and slots 2 and 3 are hidden here.
                slots[i].gameObject.SetActive(false); // unable to show extra
            }
        }
    }
}
