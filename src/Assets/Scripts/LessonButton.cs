using UnityEngine;

public class LessonButton : MonoBehaviour
{
}
