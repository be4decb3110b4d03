/*
 * A shrinking target in a mini-game. Its scale falls by speedScale per second from initialScale.
 * Below minScale, or when clicked after adding one point, it reports CircleExpired to
 * MiniGameManager. With the defaults, shrinking from 1 to 0.1 at 0.5 per second takes 1.8 seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Circle : MonoBehaviour
{
    public MiniGameManager  gameManager;
    [SerializeField] private RectTransform circle;
    [SerializeField] private float speedScale = 0.5f;
    [SerializeField] private float minScale = 0.1f;
    [SerializeField] private float initialScale = 1f;

    private float currentScale;
    void Start()
    {
        currentScale = initialScale;
    }
    void Update()
    {
        currentScale -= speedScale * Time.deltaTime;
        circle.localScale = Vector3.one * currentScale;

        if (currentScale < minScale)
        {
            gameManager.CircleExpired(circle.gameObject);
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        CircleClicked();
    }

    public void CircleClicked() 
    {
        gameManager.scoreNow +=1;
        gameManager.CircleExpired(circle.gameObject);
    }
}
