/*
 * Toggles the reveal animation of a hidden area. Each Interact call flips isRevealed, so
 * alternating calls reveal and then hide. The animator speed is reset to fadeSpeed before each
 * change. The discovery sound plays only on the first reveal in this object's lifetime, because
 * soundPlayed is never stored in the save data.
 */
using BloodmoonSamurai;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SecretArea : Interactable
{
    public float fadeSpeed = 1f;
    public Animator secretAreaAC;
    private bool isRevealed;
    private bool soundPlayed;
    /// <summary>
    /// The parameter hash is computed once per instance so SetBool avoids a string lookup on each
    /// call.
    /// </summary>
    private readonly int hashIsPlayerInAreaPara = Animator.StringToHash("isPlayerInArea");

    public override void Interact()
    {
        secretAreaAC.speed = fadeSpeed;

        if (isRevealed)
        {
            HideArea();
        }
        else
        {
            RevealArea();
        }

        isRevealed = !isRevealed;
    }

    private void RevealArea()
    {
        secretAreaAC.SetBool(hashIsPlayerInAreaPara, true);

        if (!soundPlayed)
        {
            soundPlayed = true;
            GetComponent<AudioSource>().Play();
        }
    }

    private void HideArea()
    {
        secretAreaAC.SetBool(hashIsPlayerInAreaPara, false);
    }
}
