/*
 * Turns off its own game object when OnDeactivateGO is called.
 */
using UnityEngine;

public class AnimDeactivate : MonoBehaviour
{
    public void OnDeactivateGO()
    {
        gameObject.SetActive(false);
    }
}
