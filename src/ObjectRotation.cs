using UnityEngine;

public class ObjectRotation : MonoBehaviour {

	public float speed;
	public bool x,y,z;


	// Use this for initialization
	void Start ()
    {
	
        
        // Objects named "Bullet" always spin at 500, overriding the Inspector speed.
        if(gameObject.name == "Bullet")
        {
            speed = 500;
        }
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(x)
        {
		    transform.Rotate(speed * Time.deltaTime,0,0);
		}
		if(y)
		{
			transform.Rotate(0,speed * Time.deltaTime,0);
		}
		if(z)
		{
			transform.Rotate(0,0,speed * Time.deltaTime);
		}
				
	}
}
