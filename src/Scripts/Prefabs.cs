/*
 * A single shared registry of prefabs for pages, buttons and game pages. It also holds the canvas
 * that other scripts look up for sibling order and the canvas group, plus the background sprite
 * sets and a current selection hidden from the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class Prefabs : MonoBehaviour
{
    public static Prefabs Instance;

    public List<ButtonBackgroundData> backgroundDataList;
    
    public Transform canvas;
    public GameObject congratsPrefab;
    
    public AbstractBaseLessonPage subjectPagePrefab;
    public AbstractBaseLessonPage subjectPageWithHelpPrefab;
    public AbstractBaseGamePage multipleChoiceGamePagePrefab;
    public AbstractBaseGamePage dragGamePagePrefab;
    
    [Header("Page Prefabs")]
    public DegreePage degreePagePrefab;
    public UnitPage unitPagePrefab;
    public LessPage lessPagePrefab;
    
    [Header("Button Prefabs")]
    public DegreeButton degreeButtonPrefab;
    public UnitButton unitButtonPrefab;
    public LessonButton lessonButtonPrefab;
    public GameButton gameButtonPrefab;

    [HideInInspector] public ButtonBackgroundData currentBackgroundData;
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Later copies destroy their own object, keeping the first instance.
            Destroy(gameObject);
        }
    }
}
