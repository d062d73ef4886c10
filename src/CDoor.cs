/*
 * Swings a door flap back and forth about its local Y axis between minAngle and maxAngle, and
 * slides a shadow texture offset on the flap to match the angle. Awake finds the flap and gives it
 * its own material, and Start begins the swing from maxAngle. sign holds the direction: +1, -1, or
 * 0 when stopped. Update reverses the direction at each limit using closeSign at minAngle and
 * openSign at maxAngle. OpenAndStop and CloseAndStop zero one of these, so the flap halts at
 * minAngle or at maxAngle.
 */
using UnityEngine;

public class CDoor : MonoBehaviour
{
    private Transform Flap;
    public float speed = 0;
    public float minAngle = 0;
    public float maxAngle;
    public Material FlapMaterial;
    private float yAngle;
    private float sign;
    public Vector2 minOffset = new Vector2(-0.35f, 0);
    public Vector2 maxOffset = new Vector2(-0.22f, 0.24f);

    float openSign = -1;
    float closeSign = 1;

    private void Awake()
    {
        // GetComponentsInChildren lists this object's own Transform first, so index 2 depends on
        // the hierarchy order below the door.
        Flap = GetComponentsInChildren<Transform>()[2];
        MeshRenderer DoorShadow = Flap.gameObject.GetComponent<MeshRenderer>();
        DoorShadow.material = new Material(DoorShadow.material);
        FlapMaterial = DoorShadow.material;
        setShadowOffset();
    }

    // Update is called once per frame
    void Update()
    {
        yAngle += Time.deltaTime * speed * sign;
        setShadowOffset();
        Flap.localRotation = Quaternion.Euler(0, yAngle, 0);
        if (yAngle <=minAngle)
        {
            sign = closeSign;
        }
        if (yAngle >=maxAngle)
        {
            sign = openSign;
        }
    }

    // Use this for initialization
    void Start()
    {
        StartAnimation();
    }

    public void StartAnimation()
    {
        yAngle =maxAngle;
        resetSigns();
    }

    public void StopAnimation()
    {
        sign = 0;
    }

    public void ContinueAnimation()
    {
        if(sign!=0)
        {
            return;
        }
        // This resumes only a stopped flap, sending it toward the nearer limit. With min 0, max 90
        // and yAngle 60, 60 > 30 gives sign 1, toward 90. resetSigns then restores both reversals.
        if(yAngle - minAngle > maxAngle - yAngle)
        {
            sign = 1;
        }
        else
        {
            sign = -1;
        }
        resetSigns();
    }

    public void OpenAndStop()
    {
        closeSign = 0;
    }

    public void CloseAndStop()
    {
        openSign = 0;
    }

    private void resetSigns()
    {
        openSign = -1;
        closeSign = 1;
    }

    void setShadowOffset()
    {
        // af is 0 at minAngle and 1 at maxAngle. Squaring it eases the blend, so af 0.5 gives 75%
        // maxOffset plus 25% minOffset.
        float af = (yAngle - minAngle) / (maxAngle - minAngle);
        float af2 = af * af;
        Vector2 newOffset = maxOffset * (1 - af2) + minOffset * af2;
        FlapMaterial.SetTextureOffset("_DetailAlbedoMap", newOffset);
    }
}
