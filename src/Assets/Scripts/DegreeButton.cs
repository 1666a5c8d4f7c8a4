using UnityEngine;

public class DegreeButton : MonoBehaviour
{
}
