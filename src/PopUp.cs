/*
 * An empty component: it gives its object no fields or behaviour.
 */
using UnityEngine;

public class PopUp : MonoBehaviour {
}
