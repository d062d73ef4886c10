/*
 * Holds inspector references for a craft button: image, button, particles, cooldown flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftButton : MonoBehaviour
{
    public Image CraftImage;
    public Button Self;
    public ParticleSystem lights;
    public bool isCooldown = false;
}
