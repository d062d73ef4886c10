/*
 * Flies a bird along curved passes across the view. Awake adds an Interpolation component. Start
 * measures the widened screen rectangle and begins the first pass. generateRandomPass takes two
 * random points on that rectangle's border plus a bend point between them, and hands all three to
 * Interpolation. Update copies the interpolated position, turns the bird toward its velocity, and
 * starts a new pass when Interpolation reports it is no longer active or the bird is past 20 world
 * units on either axis.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random=UnityEngine.Random;

public class CBird_3D : MonoBehaviour {
    
    public static List<int> ints;
    [NonSerialized]
    private Vector2 screenBorderLeftDown;
    [NonSerialized]
    private Vector2 screenBorderRightUp;
    
    private Interpolation interpolation;
    private Transform _transform;
    private float stableZ;
    //скорость полёта
    public float speed = 10f;
    public float saveDistanse = 1f;
    private float speedBalance = 0.6f;
    private Vector2 baseScale;


    private int directionCount = 4;
    private float sqrt2 = Mathf.Sqrt(2);
    
    private void Awake ()
    {
        interpolation = gameObject.AddComponent<Interpolation>();
    }
    // Use this for initialization
    void Start () {
        stableZ = 5;

        _transform = gameObject.transform;
        baseScale = _transform.localScale;
        screenBorderLeftDown = Camera.main.ScreenToWorldPoint(new Vector3(0, 0));
        screenBorderLeftDown -= new Vector2(saveDistanse, saveDistanse);
        
        screenBorderRightUp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        screenBorderRightUp += new Vector2(saveDistanse, saveDistanse);
    
        //устанавливаем птицу вне поля зрения
        generateRandomPass();
    }



    // Update is called once per frame
    void Update () 
    {
        if(!interpolation.isActiv || isFarFarAway() )
        {
            generateRandomPass();
        }
        else
        {
            _transform.position = interpolation.CurentPosition;
            
            Vector3 velocity = interpolation.CurentSpeed;
            // Turns Vector3.left toward the velocity, with the y velocity mapped onto z and
            // stretched by sqrt2.
            Quaternion rotSpeed = Quaternion.FromToRotation(Vector3.left, new Vector3(velocity.x, 0, velocity.y*sqrt2));
            Quaternion rotAccel = Quaternion.FromToRotation(Vector3.down, interpolation.CurentAcceliration+Vector3.down);
            _transform.localRotation = rotSpeed;

        }
    }

    private bool isFarFarAway()
    {
        // This fixed limit does not depend on the screen rectangle.
        if (Math.Abs(_transform.position.x) > 20 ) return true;
        if (Math.Abs(_transform.position.y) > 20) return true; 
        return false;
    }

    private void generateRandomPass()
    {
        Vector3 A = randomOutCamPosition();
        Vector3 B = randomOutCamPosition();

        // C is half the chord from A to B. The perpendicular (C.y,-C.x) has the same length as C,
        // so the bend point lies up to half the A–B distance off the midpoint, on either side.
        Vector3 C = (B-A)/2;
        
        Vector3 rand = new Vector3(C.y, -C.x)*Random.Range(0f, 1);

        
        Vector3 pref1 = A + C + rand;
        Vector3 pref2 = A + C - rand;

        // The path bends through the one of the two nearer the origin.
        if(pref1.sqrMagnitude<pref2.sqrMagnitude) pref2 = pref1;
        
            Debug.Log(A);
            Debug.Log(pref2);
            Debug.Log(B);
        
        // All three points get the same depth before use.
        A.z = stableZ; 
        B.z = stableZ; 
        pref2.z = stableZ;

        // The bird is snapped to A so that it does not jump from its old position when the new
        // path starts.
        _transform.position = A;

        // There are two speeds, one for each segment: A to the bend point, and the bend point to
        // B.
        interpolation.StartInterpolating( new Vector3[]{A, pref2, B}, new float[]{speed, speed} );
    }


    private Vector3 randomOutCamPosition()
    {
        // The rectangle is walked counterclockwise from the lower-left corner: right along the
        // bottom, up the right edge, left along the top, and down the left edge. For example, with
        // diff (20,12), the perimeter is 64. A randD of 40 gives x_bot 20, y_left 12, x_top 8 and
        // y_right 0, so the point is (left+12, bottom+12), on the top edge.
        Vector2 diff = screenBorderRightUp - screenBorderLeftDown;//размер экрана
        float sumDistantce = (diff.x + diff.y)*2;//периметр на который можем появляться, по факту это может быть больше, но нас нет в худе
        

        float randD = Random.Range(0, sumDistantce);

        //если при некоторых расчётах randD вышел за границу выберем случайный прямоугольник из оставшихся
        float x_bot = Mathf.Min(randD, diff.x);
        randD -= x_bot;

        float y_left = Mathf.Min(randD, diff.y);
        randD -= y_left;

        float x_top = Mathf.Min(randD, diff.x);
        randD -= x_top;

        float y_right = Mathf.Min(randD, diff.y);
        
        //самое сложное всё просчитали - надо вернуть на место
        return new Vector2(screenBorderLeftDown.x+x_bot-x_top, screenBorderLeftDown.y+y_left-y_right);
    }
}
