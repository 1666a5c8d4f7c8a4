/*
 * A MonoBehaviour with no members, the base of the page classes.
 */
using UnityEngine;

public class BasePage : MonoBehaviour
{
}
