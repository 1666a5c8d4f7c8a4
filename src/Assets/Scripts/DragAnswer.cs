/*
 * An answer that follows the pointer while dragged and, on release, reports correct or wrong to
 * the enclosing game page. A wrong answer is put back in place by refreshing the parent layout
 * group.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragAnswer : AnswerBase, IDragHandler, IEndDragHandler
{
    private HorizontalLayoutGroup horizontalLayoutGroup;
    private AbstractBaseGamePage gamePage;
    
    private void Awake()
    {
        horizontalLayoutGroup = GetComponentInParent<HorizontalLayoutGroup>();
        gamePage = GetComponentInParent<AbstractBaseGamePage>();
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isCorrect)
        {
            gamePage.OnCorrectAnswer();
        }
        else
        {
            gamePage.OnWrongAnswer();
            // Disabling and re-enabling the layout group makes it lay out its children again, so
            // the dragged answer returns to its slot.
            horizontalLayoutGroup.enabled = false;
            horizontalLayoutGroup.enabled = true;
        }
    }
}
