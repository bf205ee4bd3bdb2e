/*
 * Drives the required CharacterController from the horizontal and vertical axes, with jumping and
 * gravity, once per physics step.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(CharacterController))]
public class FPSWalker : MonoBehaviour
{
    public float speed;
    public float jumpSpeed;
    public float gravity;

    private Vector3 moveDirection;
    private bool grounded;

    public FPSWalker()
    {
        speed = 6f;
        jumpSpeed = 8f;
        gravity = 20f;
        moveDirection = Vector3.zero;
    }

    public virtual void FixedUpdate()
    {
        // Input is read only while grounded, so in the air the last horizontal velocity is kept;
        // grounded starts false, so the first step just falls.
        if (grounded)
        {
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
            moveDirection = base.transform.TransformDirection(moveDirection);
            moveDirection = moveDirection * speed;
            if (Input.GetButton("Jump"))
            {
                moveDirection.y = jumpSpeed;
            }
        }
        // With gravity 20 and a fixed step of 0.02, each step takes 0.4 off the vertical speed, so
        // a jump of 8 stops rising after 20 steps.
        moveDirection.y = moveDirection.y - (gravity * Time.deltaTime);
        CharacterController controller = (CharacterController) base.GetComponent(typeof(CharacterController));
        CollisionFlags flags = controller.Move(moveDirection * Time.deltaTime);
        grounded = (flags & CollisionFlags.Below) != 0;
    }

    public virtual void Main()
    {
    }
}
