/*
 * Runs the medal countdown for a level. Start reads the gold duration from the level config and,
 * in relax difficulty, hides every child of this object. Update then drains the gold, silver and
 * bronze bars one after another, each with its own duration. When a bar empties it is hidden, the
 * medal drops and the per-bar clock restarts. setFreezePause, run as a coroutine, halts the bars
 * and fades a frost image in or out, while game_main_timer keeps counting the whole time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace game
{
public class CLevelTiming : MonoBehaviour {

    /// <summary>
    /// Seconds spent on the bar now shown; it resets to zero each time a bar empties, so every bar
    /// measures only its own span.
    /// </summary>
    private float game_current_timer = 0;
    private bool freeze_pause = false;
    private float gold_timer = 0;
    private float silver_timer = 0;
    private float bronze_timer = 0;

    public GameObject gold_image, silver_image, bronze_image, freeze_image;
    public ParticleSystem snow_particle;
    public GameObject gold_star_image, silver_star_image;

    private bool isRelaxMode;

    /// <summary>
    /// Total seconds since this component began updating, counted even in relax mode and during a
    /// freeze.
    /// </summary>
    public float game_main_timer{get;private set;}
    /// <summary>
    /// Set to 3 in OnEnable, then 2 after the gold bar empties and 1 after the silver or bronze bar
    /// empties.
    /// </summary>
    public int medal {get;private set;}


    public static CLevelTiming Instance
    {
        get;
        private set;
    }

    void OnEnable()
    {
        // Runs on every enable, so re-enabling the object resets the medal to 3.
        Instance = this;
        medal = 3;
    }

	// Use this for initialization
	void Start () 
    {
        if (CLevelConfig.Instance)
        {
            gold_timer = CLevelConfig.Instance.Gold_time;
            silver_timer = 80;
            bronze_timer = 60;
            // Relax mode means the current profile's difficulty property equals 1; with no profile
            // manager it is off.
            isRelaxMode = (CProfileManager.Instance) ? CProfileManager.Instance.current_profile.getProperty("difficulty")==1 : false;
            if (isRelaxMode)
            {
                for( int i = 0; i < this.transform.childCount; i++ )
                {
                    this.transform.GetChild(i).gameObject.SetActive( false );
                }
            }
        }
	}

    void Update()
    {
        game_main_timer += Time.deltaTime;

        // In relax mode the bars never drain and the medal keeps the value from OnEnable.
        if (isRelaxMode)
            return;

        if (freeze_pause)
            return;
        game_current_timer += Time.deltaTime;


        // Only the first active bar in gold, silver, bronze order is drained, which makes the bars
        // run in sequence.
        if (gold_image.activeSelf)
        {
            // Fraction of this bar left, used as the image fill: with a gold time of 40 and 10
            // seconds elapsed, (40 - 10) / 40 = 0.75.
            float bar_left = (gold_timer - game_current_timer)/gold_timer;
            if (bar_left <= 0)
            {
                gold_image.SetActive(false);
                gold_star_image.GetComponent<Animator>().Play("fall", -1, 0f);
                medal = 2;
                // Restarting the clock lets the silver bar begin full on the next frame.
                game_current_timer = 0;
            }
            else
            {
                gold_image.GetComponent<Image>().fillAmount = bar_left;
            }
        }
        else if (silver_image.activeSelf)
        {
            float bar_left = (silver_timer - game_current_timer)/silver_timer;
            if (bar_left <= 0)
            {
                silver_image.SetActive(false);
                silver_star_image.GetComponent<Animator>().Play("fall", -1, 0f);
                medal = 1;
                game_current_timer = 0;
            }
            else
            {
                silver_image.GetComponent<Image>().fillAmount = bar_left;
            }
        }
        else if (bronze_image.activeSelf)
        {
            float bar_left = (bronze_timer - game_current_timer)/bronze_timer;
            if (bar_left <= 0)
            {
                bronze_image.SetActive(false);
                medal = 1;
                game_current_timer = 0;

            }
            else
            {
                bronze_image.GetComponent<Image>().fillAmount = bar_left;
            }
        }

    }

    /// <summary>
    /// Must be started with StartCoroutine: as an iterator, none of its body, not even the pause
    /// flag, runs until it is iterated. The alpha then steps by 0.05 every 0.05 seconds, about one
    /// second in all.
    /// </summary>
    public IEnumerator setFreezePause(bool b)
    {
        this.freeze_pause = b;
        // Color is a struct, so each new alpha is written back to the image.
        Color _color = freeze_image.GetComponent<Image>().color;
        
        if (b)
        {
            snow_particle.Play();
            for(float i = 0; i <= 1; i+=0.05f)
            {
                _color.a = i;
                freeze_image.GetComponent<Image>().color = _color;
                yield return new WaitForSeconds(0.05f);   
            }
        }
        else
        {
            snow_particle.Stop();
            for(float i = 1; i >= 0; i-=0.05f)
            {
                _color.a = i;
                freeze_image.GetComponent<Image>().color = _color;
                yield return new WaitForSeconds(0.05f);   
            }
        }
	yield break;
    }
}
}
