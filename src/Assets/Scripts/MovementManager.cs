/*
 * A shared helper that tweens objects horizontally to the entry, middle or exit x positions over
 * one second. It also briefly blocks input on the main canvas. Its page list is seeded in Start
 * with the page found on the degree parent.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MovementManager : MonoBehaviour
{
    public static MovementManager Instance;

    public Transform entryPoint;
    public Transform midPoint;
    public Transform exitPoint;

    public Transform degreeParentTransform;

    public List<BasePage> pageList = new List<BasePage>();
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        pageList.Add(degreeParentTransform.GetComponent<BasePage>());
    }

    public void MoveToEntryPoint(Transform objTransform, bool shouldDestroy = false)
    {
        // Only the x coordinate moves; y and z stay. With shouldDestroy set, the object is
        // destroyed once the tween finishes.
        objTransform.DOMoveX(entryPoint.position.x, 1f).OnComplete(() =>
        {
            if (!shouldDestroy)
                return;
            
            Destroy(objTransform.gameObject);
        });
    }
    
    public void MoveToMidPoint(Transform objTransform)
    {
        objTransform.DOMoveX(midPoint.position.x, 1f);
    }
    
    public void MoveToExitPoint(Transform objTransform)
    {
        objTransform.DOMoveX(exitPoint.position.x, 1f);
    }

    public void DisableButtonsTemporarily(float time = 1f)
    {
        StartCoroutine(IEDisableButtonsTemporarily(time));
    }

    IEnumerator IEDisableButtonsTemporarily(float time = 1.2f)
    {
        CanvasGroup canvasGroup = Prefabs.Instance.canvas.GetComponent<CanvasGroup>();
        
        // Turning off interactable on the canvas group blocks every control under the canvas until
        // the wait ends; the wait uses scaled time.
        canvasGroup.interactable = false;
        yield return new WaitForSeconds(time);
        canvasGroup.interactable = true;
    }
}
