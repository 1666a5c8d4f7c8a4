/*
 * Answer reactions: a correct one clones and shows the congrats prefab on the canvas and plays
 * "correct"; a wrong one plays "wrong".
 */
using UnityEngine;

public abstract class AbstractBaseGamePage : BasePage
{
    public void OnCorrectAnswer()
    {
        GameObject congrats = Instantiate(Prefabs.Instance.congratsPrefab, Prefabs.Instance.canvas);
        congrats.SetActive(true);
        VolumeOnOff.instance.PlaySound("correct");
    }

    public void OnWrongAnswer()
    {
        VolumeOnOff.instance.PlaySound("wrong");
    }
}
