/*
 * Scrolls the attached ScrollRect with the mouse wheel only while the pointer is over UI, which is
 * the case PlayerController excludes from map zoom.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollView : MonoBehaviour
{
    private ScrollRect scrollRect;
    public float scrollSpeed;
    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    void Update()
    {
        
        float scroll = Input.GetAxis("Mouse ScrollWheel");

        
        if (scroll != 0 && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            
            // For example, scroll 0.1 with scrollSpeed 2 moves the view 0.2 toward the top.
            // Clamp01 keeps the position between 0 (bottom) and 1 (top).
            scrollRect.verticalNormalizedPosition += scroll * scrollSpeed;
            scrollRect.verticalNormalizedPosition = Mathf.Clamp01(scrollRect.verticalNormalizedPosition);
        }

    }
}
