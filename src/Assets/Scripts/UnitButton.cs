using UnityEngine;

public class UnitButton : MonoBehaviour
{
}
