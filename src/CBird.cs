/*
 * Flies a sprite bird in straight diagonal lines across the camera view. Start measures the
 * visible world rectangle from Camera.main, widens it by saveDistanse on every side, picks the
 * animator controller for birdType and places the bird on that widened border. Update moves the
 * bird by flyDirection each frame. Once it leaves the rectangle, generateRandomStartPosition picks
 * a new direction through setFlyDirection and a new start point on the edge the bird flies away
 * from.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random=UnityEngine.Random;

public class CBird : MonoBehaviour {
    
    public static List<int> ints;
    private Animator animator;
    private SpriteRenderer renderer;
    [NonSerialized]
    private Vector2 screenBorderLeftDown;
    [NonSerialized]
    private Vector2 screenBorderRightUp;
    public Bird birdType;
    public bool isLowerBg = false;
    private Vector3 flyDirection;
    private float stableZ;
    //скорость полёта
    public float speed = 10f;
    public float saveDistanse = 1f;
    private float speedBalance = 0.6f;
    private Vector2 baseScale;

    private int directionCount = 4;
    private string[] trigers = new string[]{"FlyLB", "FlyLT", "FlyRB", "FlyRT"};

    public List<RuntimeAnimatorController> BirdAnimations = new List<RuntimeAnimatorController>();
         
    
    private void Awake ()
    {
        animator = GetComponent<Animator>();
        renderer = GetComponent<SpriteRenderer>();
    }
    // Use this for initialization
    void Start () {
        // Stored once so that every respawn in generateRandomStartPosition puts the bird at the
        // same depth, behind or in front depending on isLowerBg.
        stableZ = isLowerBg ? 101 : 0.001f;
        baseScale = transform.localScale;
        screenBorderLeftDown = Camera.main.ScreenToWorldPoint(new Vector3(0, 0));
        screenBorderLeftDown -= new Vector2(saveDistanse, saveDistanse);
        
        screenBorderRightUp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        screenBorderRightUp += new Vector2(saveDistanse, saveDistanse);

        if (animator)
        {
            // Enum values start at 1, so bird1 uses index 0 and seagull uses index 4;
            // BirdAnimations needs an entry for each value that is used.
            animator.runtimeAnimatorController = BirdAnimations[(int)birdType-1];
        }

        //устанавливаем птицу вне поля зрения
        generateRandomStartPosition();
    }


    /// <summary>
    /// direction is 0..3. direction/2 selects left (0) or right (1), and direction%2 selects down
    /// (0) or up (1). With speed 10 and speedBalance 0.6, direction 0 gives (-6,-3) and direction 3
    /// gives (6,3), so horizontal speed is always twice the vertical. The triggers array follows
    /// the same index order.
    /// </summary>
    private void setFlyDirection(int direction)
    {
        float flySpeedX = ((float)(direction/2) - 0.5f) * 2f * speed * speedBalance;
        float flySpeedY = ((float)(direction%2) - 0.5f) * speed * speedBalance;
        flyDirection = new Vector3(flySpeedX, flySpeedY);
        if (animator)
        {
            animator.SetTrigger(trigers[direction]);
        }
        else
        {
            // With no animator, a negative scale mirrors the sprite on each axis to face the
            // flight direction.
            transform.localScale = new Vector3(baseScale.x * Mathf.Sign(flySpeedX), baseScale.y * Mathf.Sign(flySpeedY), 1);
        }
    }

    // Update is called once per frame
    void Update () 
    {
        // A hidden bird neither moves nor respawns.
        if(!renderer.enabled) 
            return;
        
        transform.position += (Time.deltaTime*flyDirection);

        if (outOfScreen())
            generateRandomStartPosition();
    }

    private bool outOfScreen()
    {
        // The comparisons are strict, so a bird placed exactly on the border is not out and is not
        // respawned at once.
        if (transform.position.x < screenBorderLeftDown.x) return true;
        if (transform.position.y < screenBorderLeftDown.y) return true; 
        if (transform.position.x > screenBorderRightUp.x) return true;
        if (transform.position.y > screenBorderRightUp.y) return true;
        return false;
    }

    /// <summary>
    /// The direction is chosen first because the start edge depends on it.
    /// </summary>
    private void generateRandomStartPosition()
    {
        setFlyDirection(Random.Range(0, directionCount));

        //получаем случайную позицию за экраном
        Vector2 diff = screenBorderRightUp - screenBorderLeftDown;
        float sumDistantce = diff.x + diff.y;
        // randD runs along half the perimeter. Up to diff.x it is a horizontal edge, and the rest
        // is a vertical edge. For example, with diff (20,12), randD 25 falls past 20 and becomes 5
        // units up a side edge.
        float randD = Random.Range(0, sumDistantce);

        Vector3 pos;
        if (randD <= diff.x)
        {
            //horizontal
            if (flyDirection.y < 0)
                pos = new Vector2(screenBorderLeftDown.x + randD, screenBorderRightUp.y);
            else
                pos = new Vector2(screenBorderLeftDown.x + randD, screenBorderLeftDown.y);
        }
        else
        {
            randD -= diff.x;

            // Likewise, a bird flying left starts on the right edge and one flying right starts on
            // the left.
            if (flyDirection.x < 0)
                pos = new Vector2(screenBorderRightUp.x, screenBorderLeftDown.y + randD);
            else
                pos = new Vector2(screenBorderLeftDown.x, screenBorderLeftDown.y + randD);

        }

        pos.z = stableZ;
        transform.position = pos;
    }

    public enum Bird {
        bird1=1,
        bird2,
        bird3,
        parrot,
        seagull
        }

}
