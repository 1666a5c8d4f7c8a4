using UnityEngine;

public class GameButton : MonoBehaviour
{
}
