/*
 * Runs a skill button's cooldown. Awake finds the child images named "SkillImage", "InactivImage"
 * and "InactiveSkillImage" and the particle system, then starts the first cooldown. Update counts
 * the cooldown down and drains both inactive images' fill. When it passes zero, activateButton
 * enables the button and plays the particles and the ready sound. setParametrs sets cooldownTime,
 * the sprites and the click actions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
public class CSkillButton : MonoBehaviour
{
    private Image skillImage;
    private Image inactivImage;
    private Image inactiveSkillImage;
    private Button button;
    private Color dimColor;
    private ParticleSystem particle;

    private float cooldown;
    public float cooldownTime;
    public bool isTimerActive;
    public AudioClip skill_ready_clip;
    public AudioClip skill_press_clip;
    private Button.ButtonClickedEvent onSkillButtonClick;

    public Button.ButtonClickedEvent OnSkillButtonClick
    {
        get { return onSkillButtonClick; }
        set { onSkillButtonClick = value;}
    }
    void Awake()
    {
        button = gameObject.GetComponent<Button>();
        foreach(var img in gameObject.GetComponentsInChildren<Image>())
        {
            if (img.name == "SkillImage")
            {
                skillImage = img;
            }
            if (img.name == "InactivImage")
            {
               inactivImage = img;
            }
            if (img.name == "InactiveSkillImage")
            {
                inactiveSkillImage = img;
            }

        }
        particle = gameObject.GetComponentInChildren<ParticleSystem>();
        
        dimColor = skillImage.color;
        // Added before setParametrs adds its listeners, so each click first starts the cooldown,
        // then runs the skill delegate and the award progress.
        button.onClick.AddListener(disactivateButton);
        // The AudioSource is added only after this call, so this first deactivation plays no sound
        // unless the object already has one.
        disactivateButton();
        isTimerActive = false;

        AudioSource t_as = gameObject.AddComponent<AudioSource>();
        t_as.loop = false;
    }
    public void setParametrs(Sprite activeSkill, Sprite inactiveSkill, SkillDelegate _delegate, string f_name, float fullTime)
    {
        cooldownTime = fullTime;
        cooldown = fullTime;
        skillImage.sprite = activeSkill;
        inactiveSkillImage.sprite = inactiveSkill;


        button.onClick.AddListener(() => { _delegate(f_name); });
        button.onClick.AddListener(addAwardProgress);
    }

    private void addAwardProgress() {
        CInGameAwards.Instance.addProgress("bonus_ready", 1);
    }

    /// <summary>
    /// cd is the fraction of the cooldown already elapsed, clamped to 0 to 1; with cooldownTime 10
    /// and cd 0.25, 7.5 seconds remain.
    /// </summary>
    public void setCooldown(float cd)
    {
        if (cd > 1)
        {
            cd = 1;
        }
        if (cd < 0)
        {
            cd = 0;
        }
        cooldown = (1-cd) * cooldownTime;
    }

    void Update()
    {
        if (!isTimerActive) return;
        cooldown -= Time.deltaTime;
        // Runs from 1 down to 0 over the cooldown, emptying both inactive images.
        float fillAmount= cooldown / cooldownTime;
        inactivImage.fillAmount = fillAmount;
        inactiveSkillImage.fillAmount = fillAmount;
        if (cooldown < 0)
        {
            activateButton();
        }
    }
    
    private void disactivateButton()
    {
        button.interactable = false;
        skillImage.color = dimColor;
        cooldown = cooldownTime;
        particle.Stop();
        isTimerActive = true;

        AudioSource m_AS = gameObject.GetComponent<AudioSource>();
        if (m_AS)
        {
            if (CSoundManager.Instance)
            {
              m_AS.volume = CSoundManager.Instance.sound_volume;  
            }
            else
            {
               m_AS.volume = 1f; 
            }
            m_AS.clip = skill_press_clip;
            m_AS.Play();
        }
    }

    private void activateButton()
    {
        particle.Play();
        button.interactable = true;
        skillImage.color = Color.white;
        isTimerActive = false;

        AudioSource m_AS = gameObject.GetComponent<AudioSource>();

        // Volume follows the sound manager's sound volume, or 1 when no manager exists.
        if (CSoundManager.Instance)
        {
            m_AS.volume = CSoundManager.Instance.sound_volume;  
        }
        else
        {
           m_AS.volume = 1f; 
        }

        m_AS.clip = skill_ready_clip;
        m_AS.Play();

    }
}
}
