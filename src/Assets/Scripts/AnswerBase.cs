/*
 * Answer widget base holding answer text and correctness; InitAnswer decodes the stored text into
 * its label.
 */
using TMPro;
using UnityEngine;

public abstract class AnswerBase : MonoBehaviour
{
    public string answerString;
    public bool isCorrect;
    public TextMeshProUGUI answerTextArea;
    
    public virtual void InitAnswer()
    {
        answerTextArea.SetText(DatabaseTextDecoder.Decode(answerString));
    }
}
