/*
 * Moves a 2D rigidbody back and forth along x between its starting position and a point
 * routeLenght further right, beginning at the fraction startRelativePosition of that route. Update
 * flips goRight once the object passes either end and writes the cached velocity to the body every
 * frame; that velocity is rebuilt only in Start and at each turn, so a new horizontalSpeed takes
 * effect at the next turn. OnDrawGizmos draws the route, and outside play mode recomputes the ends
 * from the current position and draws a box of the collider's size at the starting point.
 */
using UnityEngine;

public class HorizontalMovePlatformController : MonoBehaviour {

    public float routeLenght = 10;
    public float horizontalSpeed = 10;
    [Range(0, 1)]
    public float startRelativePosition;
    public bool goRight;

    private Vector3 basePosition, remotePosition;
    private Vector2 velocity;
    private Vector3 remoteVelocity;

    void Start()
    {


        //Asegura iniciarse en la posicion relativa entre cada limite
        basePosition = transform.position;
        remotePosition = getRemotePosition();
        transform.position = Vector3.Lerp(basePosition, remotePosition, startRelativePosition);
        updateVelocity();
    }

    // Update is called once per frame
    void Update() {

        
         
        if (goRight && (transform.position.x - remotePosition.x > 0))
        {
            goRight = false;
            updateVelocity();
        }

        else if (!goRight && (transform.position.x - basePosition.x < 0)) {
            goRight = true;
            updateVelocity();
        }


        GetComponent<Rigidbody2D>().velocity = velocity;	
	}

    void updateVelocity() {
        velocity = new Vector2(goRight ? horizontalSpeed : -horizontalSpeed, 0);
    }

    Vector3 getRemotePosition(){
        return basePosition + new Vector3(routeLenght, 0, 0);
    }

    /// <summary>
    /// Copies the touching body's velocity with x replaced by this platform's; the result is only
    /// stored in remoteVelocity.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision) {
        remoteVelocity = collision.rigidbody.velocity;
        remoteVelocity.x = GetComponent<Rigidbody2D>().velocity.x;
        
    }

    void OnDrawGizmos()
    {
        if (Application.isPlaying)
        {
            Gizmos.DrawLine(basePosition, remotePosition);
        }
        else
        {
            Vector2 size = ((GetComponent<Collider2D>() as BoxCollider2D)).size;
            basePosition = transform.position;
            remotePosition = getRemotePosition();
            Gizmos.DrawLine(transform.position, remotePosition);
            Gizmos.DrawCube(Vector3.Lerp(basePosition, remotePosition, startRelativePosition), (Vector3)size);
        }
    }




}
