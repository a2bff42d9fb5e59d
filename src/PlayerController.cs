/*
 * Sets the player's Rigidbody2D velocity from the arrow keys on each physics step and passes the
 * same values to the animator.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float speed;
    Rigidbody2D playerBody;

    public Animator playerAnimator;

    void Start()
    {
        playerBody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        // Opposite keys cancel out to 0.
        float horizontal = (Input.GetKey(KeyCode.LeftArrow) ? -speed : 0.0f) +
                 (Input.GetKey(KeyCode.RightArrow) ? speed : 0.0f);
        float vertical = (Input.GetKey(KeyCode.UpArrow) ? speed : 0.0f) +
                 (Input.GetKey(KeyCode.DownArrow) ? -speed : 0.0f);
        // With two keys held, the vector is (speed, speed), so the diagonal magnitude is about
        // 1.41 times speed.
        Vector2 movement = new Vector2(horizontal, vertical);

        // Velocity is assigned directly, so with no keys held it becomes zero and the body stops
        // at once.
        playerBody.velocity = movement;

        playerAnimator.SetFloat("Horizontal", horizontal);
        playerAnimator.SetFloat("Vertical", vertical);
        playerAnimator.SetFloat("Magnitude", movement.magnitude);
    }
}
