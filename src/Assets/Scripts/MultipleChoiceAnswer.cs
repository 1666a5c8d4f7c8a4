/*
 * A button answer that shows its decoded text on Awake and, on click, reports correct or wrong to
 * the enclosing game page.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultipleChoiceAnswer : AnswerBase
{
    private Button mcButton;
    private AbstractBaseGamePage gamePage;

    private void Awake()
    {
        mcButton = GetComponent<Button>();
        mcButton.onClick.AddListener(OnButtonClick);
        gamePage = GetComponentInParent<AbstractBaseGamePage>();
        InitAnswer();
    }

    private void OnButtonClick()
    {
        if (isCorrect)
        {
            gamePage.OnCorrectAnswer();
        }
        else
        {
            gamePage.OnWrongAnswer();
        }
    }
}
