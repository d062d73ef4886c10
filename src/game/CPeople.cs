/*
 * Moves a walker along waypoint paths from CWaypoins. moveTo and moveFromTo fetch a list of
 * waypoint indices, set up the first straight segment and start movement. Their offset overloads
 * replace or append a final segment ending at finish_point_offset, marked by -1 in the path.
 * FixedUpdate calls move in steps of speed units, and move calls goToNextPoint at each segment end
 * to set up the next one. Update copies the computed position to the transform, and each segment's
 * heading goes to the "image" child's animator.
 */
using UnityEngine;

namespace game
{
public class CPeople : MonoBehaviour {

	public float speed = 0.03f;
    /// <summary>
    /// Waypoint index the walker is at or heading to; while it is -1, moveTo starts from the
    /// waypoint nearest the transform.
    /// </summary>
    private int start_point_number = -1;
    private int finish_point_number = -1;
    private int current_point_number = -1;
    private float update_timer = 0;
    /// <summary>
    /// Each step advances speed units, so 0.03 every 0.02 seconds is roughly 1.5 units per second,
    /// depending on the fixed timestep.
    /// </summary>
    private float max_update_timer = 0.02f;

    private Vector3 currentPosition;

    /// <summary>
    /// Waypoint indices to walk; an entry of -1 means that segment ends at finish_point_offset
    /// instead of a waypoint.
    /// </summary>
    private System.Collections.Generic.List<int> road = new System.Collections.Generic.List<int>();
    /// <summary>
    /// Index into road of the current segment's start.
    /// </summary>
    private int current_Point;//current waypoint
    /// <summary>
    /// Index into road of the current segment's end; 0 only while walking from an off-path start
    /// toward road[0].
    /// </summary>
    private int next_Point;//the next point
    private int end_Point;// the last waypoint
     
    /// <summary>
    /// lineA and lineB are the y and x extents of the current segment and lineC its length; lineC1
    /// is the distance covered so far and lineC_ the distance per step.
    /// </summary>
    private float lineA;
    private float lineB;
    private float lineC;

    private float lineA1;
    private float lineB1;
    private float lineC1;
    
    private float lineC_;

    /// <summary>
    /// Start of the first segment, which need not be a waypoint; set from the position when a walk
    /// begins.
    /// </summary>
    protected Vector3 start_point_offset;
    protected Vector3 finish_point_offset;

    private float direction;
    private string animation_name = "run";

    private Animator anim;

    public bool isMoving {get;private set;}
    public bool slow_effect {get;private set;}

    private Vector3 Home;
    
	// Use this for initialization
	protected void Start () 
    {
        isMoving = false;
        anim = CommonIncludes.getChildGameObject(this.gameObject, "image").GetComponent<Animator>();
        currentPosition = this.transform.position;
        start_point_offset = currentPosition;
        slow_effect = false;
        Home = this.transform.position;   		
	}
	
	// Update is called once per frame
    protected void FixedUpdate () 
    {
        update_timer += Time.deltaTime;
        if (update_timer >= max_update_timer)
        {
            update_timer = 0;
            if (isMoving) 
            {
                move();
            }
        }
	}

    protected virtual void Update()
    {
        // A NaN position is never copied to the transform.
        if (float.IsNaN(currentPosition.x)) return;
        if (!isMoving)
            return;
        this.transform.position = currentPosition;
    }

    /// <summary>
    /// Places the walker at once and makes that point the start of the next walk.
    /// </summary>
    public void setCurrentPosition(Vector3 _position)
    {
        currentPosition = _position;
        this.transform.position = _position;
        start_point_offset = _position;
    }

    /// <summary>
    /// Adds one step to the covered distance and scales the segment's extents by covered/length.
    /// For a 3-by-4 segment of length 5, 2.5 units in puts the walker 1.5 along x and 2 along y
    /// from the segment start.
    /// </summary>
    private void move()
    {
            lineC1 += lineC_ ;
            lineB1 = (lineB)*lineC1/lineC;
            lineA1 = (lineA)*lineC1/lineC;

            Vector3 t_position_point = CWaypoins.Instance.getPoint(road[current_Point]).position;
            
            // On an opening segment from off the path, the segment starts at start_point_offset,
            // not at road[0].
            if (current_Point == 0 && next_Point == 0)
            {
                t_position_point = start_point_offset;
            }
           
            currentPosition.x = t_position_point.x + lineB1;
            currentPosition.y = t_position_point.y + lineA1;

            // A zero-length segment gives 0 * step / 0 = NaN, so the walker moves straight on to
            // the next segment.
            if (float.IsNaN(currentPosition.x))
            {
                goToNextPoint();
                return;
            }

            // z is 5 plus y/10: for example, y = 20 gives z = 7.
            currentPosition.z = 5+currentPosition.y/10;
                                 
            if (lineC1 >= lineC){
                goToNextPoint();
            }
    }

    /// <summary>
    /// Sets up the next segment. After an opening segment from off the path (next_Point 0),
    /// current_Point stays 0 because that segment ended at road[0].
    /// </summary>
    private void goToNextPoint()
    {
         if (next_Point != 0)
            current_Point ++;//refresh our number of waypoins

         next_Point = current_Point+1;// refreshes my last point
         
         // At the last entry or past the path end the walk stops; if that entry is -1 the walker's
         // point number is the waypoint before it.
         if ((current_Point == end_Point )||(road.Count <= next_Point))
         {
             if (road[current_Point] == -1)
                 current_point_number = road[current_Point-1];
             else
                 current_point_number = road[current_Point];

                next_Point = current_Point;
                isMoving = false;
                return;
         }
    
                    
         Vector3 t_position_point_curr = CWaypoins.Instance.getPoint(road[current_Point]).position;
         Vector3 t_position_point; 

         if (road[next_Point] == -1)
         {
             current_point_number = road[current_Point]; 
             t_position_point = finish_point_offset;
         }
         else
         {      
             current_point_number = road[next_Point];
             t_position_point = CWaypoins.Instance.getPoint(road[next_Point]).position;
         }
        
         // When both ends of the segment have z of at least 0.1, the walker jumps to the far end
         // and recurses to the following segment instead of walking it.
         if ((t_position_point_curr.z >= 0.1f) && (t_position_point.z >= 0.1f))
         {
             currentPosition = t_position_point;
             goToNextPoint();
             return;
         }

         // The first step is counted as already taken, as in moveTo.
         lineA = t_position_point.y - t_position_point_curr.y;
         lineB = t_position_point.x - t_position_point_curr.x;
         lineC = Mathf.Sqrt(lineA*lineA+lineB*lineB);
         lineC_ = speed;
         lineC1 = lineC_;
         nextDirection(t_position_point);
    }

    /// <summary>
    /// Starts a walk from waypoint from to waypoint to; an empty path stops the walker where it
    /// stands.
    /// </summary>
    public void moveFromTo(int from, int to)
    {
        road.Clear();
        // road is replaced by the list getPath returns; all walk state below is rebuilt from it.
        road = CWaypoins.Instance.getPath(from, to);
        if (road.Count == 0)
        {
            isMoving = false;
            return;
        }
        start_point_number = from;
        finish_point_number = to;
        current_point_number = from;
        current_Point = 0;
        next_Point = 0;
        end_Point = road.Count - 1;
        Vector3 t_this_point = currentPosition;
        start_point_offset = t_this_point;
        Vector3 t_point = CWaypoins.Instance.getPoint(road[current_Point]).position;
        
        // A walker standing exactly on the first waypoint skips the opening segment and heads for
        // the second one.
        if (currentPosition == CWaypoins.Instance.getPoint(road[current_Point]).position)
        {
            next_Point = 1;
            t_point = CWaypoins.Instance.getPoint(road[next_Point]).position;;
        }

        lineA = t_point.y - t_this_point.y;
        lineB = t_point.x - t_this_point.x;
        lineC = Mathf.Sqrt(lineA*lineA+lineB*lineB);
        lineC_ = speed;
        lineC1 = lineC_;
        currentPosition = t_this_point;
        isMoving = true;
        nextDirection(t_point);
    }

    /// <summary>
    /// Returns new final point
    /// </summary>
    public int moveFromTo(int from, int to, Vector3 _offset)
    {
        moveFromTo(from, to);
        if(road.Count == 0)
        {
            return -1;
        }
        // When the offset is exactly the last waypoint, a 2D linecast from the previous waypoint
        // runs to it. If it hits, the last hit point replaces the last waypoint as the end, and
        // the previous waypoint is returned as the new final point.
        if (CWaypoins.Instance.getPoint(road[road.Count - 1]).position == _offset)
        {
            Vector3 t_point = CWaypoins.Instance.getPoint(road[road.Count - 1]).position;
            Vector3 tp_point = CWaypoins.Instance.getPoint(road[road.Count - 2]).position;
            Debug.Log("!");
            RaycastHit2D[] r2d_r = Physics2D.LinecastAll(tp_point, t_point);
            if (r2d_r.Length > 0)
            {
                Debug.Log("!!");
                Vector2 offset2d = r2d_r[r2d_r.Length - 1].point;
                Debug.Log("offset" + offset2d);
                road[road.Count - 1] = -1;
                finish_point_offset = offset2d;
                return road[road.Count - 2];
            }
            return to;
        }
        else
        {
            // Replacing the last waypoint makes the walker go straight from the second-to-last
            // waypoint to the offset.
            road[road.Count - 1] = -1;
            finish_point_offset = _offset;
            return to;
        }
    }
    
    /// <summary>
    /// Same setup as moveFromTo, but starts from the point the walker last reached.
    /// </summary>
    public void moveTo(int to)
    {
        if (current_point_number == -1)
            current_point_number = CWaypoins.Instance.getNearPoint(transform.position);
        int from = current_point_number;
        road.Clear();
        road = CWaypoins.Instance.getPath(from, to);
        if (road.Count==0)
        {
            isMoving = false;
            return;
        }
        start_point_number = from;
        finish_point_number = to;
        current_Point = 0;
        next_Point = 0;
        end_Point = road.Count - 1;
        Vector3 t_this_point = currentPosition;
        start_point_offset = t_this_point;
        Vector3 t_point = CWaypoins.Instance.getPoint(road[current_Point]).position;
        
        if (currentPosition == CWaypoins.Instance.getPoint(road[current_Point]).position)
        {
            next_Point = 1;
            t_point = CWaypoins.Instance.getPoint(road[next_Point]).position;;
        }

        lineA = t_point.y - t_this_point.y;
        lineB = t_point.x - t_this_point.x;
        lineC = Mathf.Sqrt(lineA*lineA+lineB*lineB);
        lineC_ = speed;
        lineC1 = lineC_;
        currentPosition = t_this_point;
        isMoving = true;
        nextDirection(t_point);
    }

    public void moveTo(int to, Vector3 _offset)
    {
        moveTo(to);
        if (road.Count == 0)
        {
            return;
        }

        if (CWaypoins.Instance.getPoint(road[road.Count - 1]).position == _offset)
        {
            Vector3 t_point = CWaypoins.Instance.getPoint(road[road.Count - 1]).position;
            Vector3 tp_point = CWaypoins.Instance.getPoint(road[road.Count - 2]).position;
            RaycastHit2D[] r2d_r = Physics2D.LinecastAll(tp_point, t_point);
            if (r2d_r.Length > 0)
            {
                Vector2 offset2d = r2d_r[r2d_r.Length - 1].point;
                road[road.Count - 1] = -1;
                finish_point_offset = offset2d;
            }
            return;
        }
        else
        {
            // Unlike moveFromTo, the offset is appended as an extra segment after the target
            // waypoint, and end_Point is extended to cover it.
            road.Add(-1);
            end_Point = road.Count - 1;
            finish_point_offset = _offset;
            return;
        }
    }
	

    /// <summary>
    /// Sends the angle of the vector from the current position to the segment end as the animator's
    /// direction; nothing is sent once next_Point is past the path.
    /// </summary>
    public void nextDirection(Vector3 p_next_position)
    {
        if (road.Count <= next_Point)
        {
            return;
        }

        Vector2 dir = p_next_position - currentPosition;

        direction = CommonIncludes.angleByVector(dir);

        anim.SetFloat("direction", direction);
    }


    /// <summary>
    /// Stops the walk and plays a named animation, "sit" by default.
    /// </summary>
    public void setIdleState(string _state = "sit")
    {
        isMoving = false;
        setStaticState(_state);
    }

    public void setStaticState(string _name)
    {
        setAnimationName(_name);
        anim.Play(animation_name);
    }

    protected string getAnimationName()
    {
        return animation_name;
    }
    
    /// <summary>
    /// A trailing underscore is dropped, so "sit_" plays "sit"; an empty name throws because index
    /// -1 is read.
    /// </summary>
    private void setAnimationName(string _name)
    {
        if (_name[_name.Length - 1] == '_')
            _name = _name.Remove(_name.Length - 1, 1);
        animation_name = _name;
    }

    /// <summary>
    /// Shows or hides the "image" sprite and, when present, the "fast_particle" emission and the
    /// "star" child.
    /// </summary>
    public void setVisible(bool b)
    {
        CommonIncludes.getChildGameObject(this.gameObject, "image").GetComponent<SpriteRenderer>().enabled = b;

        if (CommonIncludes.getChildGameObject(this.gameObject, "fast_particle"))
            CommonIncludes.getChildGameObject(this.gameObject, "fast_particle").GetComponent<ParticleSystem>().enableEmission = b;
        if (CommonIncludes.getChildGameObject(this.gameObject, "star"))
            CommonIncludes.getChildGameObject(this.gameObject, "star").SetActive(b);
    }

    public void setSlowEffect(bool b)
    {
        slow_effect = b;
        setEffectByName("slow_particle", b);
    }

    public void setFastEffect(bool b)
    {
        setEffectByName("fast_particle", b);
    }

    public void setEffectByName(string _name, bool b)
    {
        GameObject effect = CommonIncludes.getChildGameObject(this.gameObject, _name);
       if (effect)
        {
            effect.SetActive(b);
        }
    }
    
    /// <summary>
    /// Only the flag changes; path and progress are kept, so pauseMove(false) resumes mid-segment.
    /// </summary>
    public void pauseMove(bool b) 
    {
        isMoving = !b;
    }
    
    /// <summary>
    /// Walks to the waypoint nearest Home, then on to Home itself through the offset overload; Home
    /// defaults to the starting position.
    /// </summary>
    public void goHome()
    {
        moveTo(CWaypoins.Instance.getNearPoint(Home), Home);
    }

    public void setHome(Vector3 _home)
    {
        Home = _home;

    }
}
}
