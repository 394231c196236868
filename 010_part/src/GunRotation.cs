using UnityEngine;

public class GunRotation : MonoBehaviour {

    public float rotateSpeed;
    //绕x轴旋转度数  
    public float x;
    //绕y轴旋转度数  
    public float y;
    //绕z轴旋转度数  
    public float z;

    public bool isWorld = true;

    Vector3 axis;

    Transform self;
    // Use this for initialization
	void OnEnable () {
       
        // The axis is captured once on enable; the x, y, z and isWorld fields are not read.
        axis = transform.forward;

        self = transform;
	}
	
	// Update is called once per frame
	void Update () {
        // rotateSpeed is degrees per frame, not per second, so speed varies with frame rate.
        self.Rotate(axis, rotateSpeed, Space.World);
	}
}
