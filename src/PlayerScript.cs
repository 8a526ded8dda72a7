using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    private Rigidbody2D rb2D;
    public Animator legsAnim;
    private BoxCollider2D bc2D;

    public KeyCode upKeyCode, downKeyCode, leftKeyCode, rightKeyCode, InteractKeyCode, JumpKeyCode; //key controlls
    private Vector2 velocity;
    private float moveInput;

    public float speed;
    public float walkAcceleration;
    public float groundDeceleration, airAcceleration, airDeceleration;
    public bool grounded;

    [SerializeField]
    public LayerMask layerForJump;

    public float jumpHeight;
    public float extendRayCast;
    public bool holdJump;

    public GameObject frontArm, backArm, shoulderFrontArm, head, handObject;
    private bool Flipped;

    public bool cancelJump;

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        bc2D = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Holding both directions counts as standing still, matching the zero horizontal input.
        if(Input.GetKey(leftKeyCode) && Input.GetKey(rightKeyCode))
        {
            legsAnim.SetBool("walking", false);
            legsAnim.SetBool("backward", false);
            legsAnim.SetBool("forward", false);
        }else if(Input.GetKey(leftKeyCode))
        {
            legsAnim.SetBool("walking", true);
            // When the body is flipped, walking left plays forward legs, since the player faces
            // left.
            if(Flipped){
                legsAnim.SetBool("backward", false);
                legsAnim.SetBool("forward", true);   
            }else{
                legsAnim.SetBool("backward", true);
                legsAnim.SetBool("forward", false);
            }
        }else if(Input.GetKey(rightKeyCode))
        {
            legsAnim.SetBool("walking", true);
            if(Flipped){
                legsAnim.SetBool("backward", true);
                legsAnim.SetBool("forward", false);
            }else{
                legsAnim.SetBool("backward", false);
                legsAnim.SetBool("forward", true);
            }
        }else{
            legsAnim.SetBool("walking", false);
            legsAnim.SetBool("backward", false);
            legsAnim.SetBool("forward", false);
        }
    }

    void FixedUpdate()
    {   
        //for arm movement
        float deltaX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
        float deltaY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
        float angle = Mathf.Atan2(deltaY, deltaX) * Mathf.Rad2Deg;
        //calculate the correct angles, does not work with the .eulerAngles but with localRotation

        angle = angle < 0 ? angle + 360 : angle;
        
        if(angle > 90 && angle < 270){ //ugly implementation of gun flipping, while unity does not flip the angle there is no change in the angle
            Flipped = true;
            // Mirrors the angle for the flipped body, e.g. 150 becomes 30, which after the
            // negative x scale still points at the mouse.
            angle = 180 - angle;

            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
        }else{
            Flipped = false;
            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
        }
        //all of the arms rotation
        frontArm.transform.localRotation = Quaternion.Euler(0, 0, angle);
        backArm.transform.localRotation = Quaternion.Euler(0, 0, angle);
        shoulderFrontArm.transform.localRotation = Quaternion.Euler(0, 0, angle);
        head.transform.localRotation = Quaternion.Euler(0, 0, angle);
        handObject.transform.localRotation = Quaternion.Euler(0, 0, angle);

        // Walking reads the Horizontal axis rather than the chosen key codes, so both input
        // sources have to agree.
        moveInput = Input.GetAxisRaw("Horizontal");
        grounded = IsGrounded();

        float acceleration = grounded ? walkAcceleration : airAcceleration;
        float deceleration = grounded ? groundDeceleration : airDeceleration;

        if (moveInput != 0)
            velocity.x = Mathf.MoveTowards(velocity.x, speed * moveInput, acceleration * Time.fixedDeltaTime);
        else
            velocity.x = Mathf.MoveTowards(velocity.x, 0, deceleration * Time.fixedDeltaTime);

        // Landing resets both flags, which arms a new jump and its later cut-off.
        if(grounded){ //this is the jumping
            holdJump = true;
            cancelJump = true;
        }
        // Once the key is released in the air, holdJump stays false until the player lands again.
        if(Input.GetKey(JumpKeyCode) && holdJump){ //holding jump key unable us to jump higher
            holdJump = true;
        }else{
            holdJump = false;
        }

        // Vertical speed is set again on every grounded step while the key is held, so the upward
        // speed stays at jumpHeight until the player leaves the ground.
        if(holdJump & grounded){ //jump initial
            rb2D.velocity = new Vector2(rb2D.velocity.x, jumpHeight);
        }else if(cancelJump & !holdJump & rb2D.velocity.y > 1){ //even though we cancel the initial jump, we slow the player down
            // Releasing early swaps a rising vertical speed for its square root, e.g. 9 drops to 3,
            // and only once per jump; a speed of 1 or less, which its root would not lower, is left as it is.
            rb2D.velocity = new Vector2(rb2D.velocity.x, Mathf.Sqrt(rb2D.velocity.y));
            cancelJump = false;
        }
        Debug.Log(rb2D.velocity);
        // Horizontal motion moves the transform directly, apart from the rigidbody, so walls stop
        // it only through the physics correction that follows.
        transform.Translate(velocity * Time.fixedDeltaTime);

    }

    private bool IsGrounded()
    {
        RaycastHit2D hit;
        //originally you would just need this one raycast for groundchecks, but for unperfect grounds, 
        //we need to add two extra raycast in the left and right corners of the object, 
        //otherwise we might get stuck between tiles
        //or get stuck midair
        hit = Physics2D.Raycast(new Vector2(this.transform.position.x, this.transform.position.y - bc2D.bounds.extents.y), Vector2.down, extendRayCast, layerForJump);
        Debug.DrawRay(new Vector3(this.transform.position.x, this.transform.position.y - bc2D.bounds.extents.y), Vector2.down * extendRayCast, Color.red);
        if(hit.collider == null){
            hit = Physics2D.Raycast(new Vector2(this.transform.position.x - bc2D.bounds.extents.x, this.transform.position.y - bc2D.bounds.extents.y), Vector2.down, extendRayCast, layerForJump);
            Debug.DrawRay(new Vector3(this.transform.position.x - bc2D.bounds.extents.x, this.transform.position.y - bc2D.bounds.extents.y), Vector2.down * extendRayCast, Color.green);
        }
        if(hit.collider == null){
            hit = Physics2D.Raycast(new Vector2(this.transform.position.x + bc2D.bounds.extents.x, this.transform.position.y - bc2D.bounds.extents.y), Vector2.down, extendRayCast, layerForJump);
            Debug.DrawRay(new Vector3(this.transform.position.x + bc2D.bounds.extents.x, this.transform.position.y - bc2D.bounds.extents.y), Vector2.down * extendRayCast, Color.green);
        }
        // Grounded when any of the three rays hits; the side rays are cast only after the ones
        // before them miss.
        return hit.collider != null;
    }

    public void reposition(){ //this is a debug function
        transform.position = new Vector3(0,30);
        rb2D.bodyType = RigidbodyType2D.Dynamic;
    }
}
