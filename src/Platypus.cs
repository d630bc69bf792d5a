/*
 * Hides the creature by firing the Hide animator trigger when it is interacted with.
 */
using UnityEngine;

public class Platypus : Interactable
{
    public override void Interact()
    {
        GetComponent<Animator>().SetTrigger("Hide");
    }
}
