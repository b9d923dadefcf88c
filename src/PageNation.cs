/*
 * Highlights the indicator in pages whose index equals the snap scroll's hIndex and dims the rest,
 * once in Awake and again each time onPageScrolled is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageNation : MonoBehaviour
{
    [SerializeField] private GameObject[] pages;
    [SerializeField] private SnapScrollRect snapscroll;

    void Awake()
    {
        for (int i = 0; i < pages.Length; i++)
        {
            // The selected indicator is opaque white, and the others are dark grey (66/255) at
            // about 55% alpha (141/255). Every entry must have an Image component.
            if (i == snapscroll.hIndex)
            {
                pages[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                pages[i].GetComponent<Image>().color = new Color(66.0f / 255.0f, 66.0f / 255.0f, 66.0f / 255.0f, 141.0f / 255.0f);
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Repeats the Awake colouring with the current hIndex; if hIndex is outside pages, no
    /// indicator is highlighted.
    /// </summary>
    public void onPageScrolled()
    {
        for (int i = 0; i < pages.Length; i++)
        {
            if (i == snapscroll.hIndex)
            {
                pages[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                pages[i].GetComponent<Image>().color = new Color(66.0f / 255.0f, 66.0f / 255.0f, 66.0f / 255.0f, 141.0f / 255.0f);
            }
        }
    }
}
