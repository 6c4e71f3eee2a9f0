/*
 * Moves a UI object each frame in local coordinates under independent mode flags that the public
 * start methods switch on: diagonal rocket flight, bouncing between two borders, and one-way
 * travel toward a target. All modes share one speed field, and because each flag is checked
 * separately, several modes can add their movement in the same frame. Changes of direction negate
 * the x scale so the image is mirrored. The two setSpriteType overloads pick the Image sprite from
 * the sky or space array.
 */
using UnityEngine;

public class FlyingObject : MonoBehaviour
{
    /// <summary>
    /// speedX is shared, so each start method overwrites the speed of any mode already running.
    /// </summary>
    private float rightBorder, leftBorder, speedY, speedX, target;
    private bool moveLeft, moveRight, constantMove, moveRocket;
    public Sprite[] skyStyle, spaceStyle;

    // Update is called once per frame
    void Update()
    {
        if (moveRocket)
        {
            // Steps are per frame, not scaled by time; at the speed of 8 set by movingRocket, x
            // grows by 8 and y by 16 each frame until x passes 2000.
            transform.localPosition = new Vector3(transform.localPosition.x + speedX, transform.localPosition.y + speedX * 2, transform.localPosition.z);
            if (transform.localPosition.x > 2000)
                moveRocket = false;
        }
        if (moveLeft)
        {
            transform.localPosition = new Vector3(transform.localPosition.x - speedX, transform.localPosition.y, transform.localPosition.z);
            // Reaching the left border reverses direction and mirrors the image by negating the x
            // scale.
            if (transform.localPosition.x <= leftBorder)
            {
                moveLeft = false;
                moveRight = true;
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
        }
        if(moveRight)
        {
            transform.localPosition = new Vector3(transform.localPosition.x + speedX, transform.localPosition.y, transform.localPosition.z);
            if (transform.localPosition.x >= rightBorder)
            {
                moveRight = false;
                moveLeft = true;
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
        }
        if (constantMove)
        {
            transform.localPosition = new Vector3(transform.localPosition.x + speedX, transform.localPosition.y, transform.localPosition.z);
            // The sign of speedX sets the direction; from x=0 toward target 100 at speed 2, x is
            // 98 after 49 frames (distance 2, not below 2) and 100 on frame 50, where it stops.
            if (Mathf.Abs(transform.localPosition.x - target) < 2)
                constantMove = false;
        }
    }

    //два метода на случай, если нужно будет получать движение в одном направлении, или же нужна остановка в определенной координате
    public void startMove(float targ, float speed = 2f)
    {
        constantMove = true;
        target = targ;
        speedX = speed;
    }
    // движение в обе стороны (туда-сюда) до определенных точек, задействованы переменные правого и левого экранов
    public void startMoveRandomly(float left = -400, float right = 400, float speed = 2f)
    {
        rightBorder = right;
        leftBorder = left;
        speedX = speed;
        // The integer Random.Range excludes its upper bound, so this yields 0 or 1 with even odds;
        // starting left also mirrors the image.
        if (Random.Range(0, 2) == 0)
        {
            moveLeft = false;
            moveRight = true;
        }
        else
        {
            moveRight = false;
            moveLeft = true;
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }
    //метод устанавливает случайную картинку при смене окружения
    public void setSpriteType(string tip)
    {
        switch(tip)
        {
            case "sky":
                // An index drawn from 0 to Length minus one covers the whole array; any other tip
                // leaves the sprite unchanged.
                transform.GetComponent<UnityEngine.UI.Image>().sprite = skyStyle[Random.Range(0, skyStyle.Length)];
                break;
            case "space":
                transform.GetComponent<UnityEngine.UI.Image>().sprite = spaceStyle[Random.Range(0, spaceStyle.Length)];
                break;

            default:
                break;
        }
    }
    //метод устанавливает определенный индекс картинки
    public void setSpriteType(string tip, int num)
    {
        switch (tip)
        {
            case "sky":
                // num must be a valid index into the chosen array.
                transform.GetComponent<UnityEngine.UI.Image>().sprite = skyStyle[num];
                break;
            case "space":
                transform.GetComponent<UnityEngine.UI.Image>().sprite = spaceStyle[num];
                break;

            default:
                break;
        }
    }

    public void movingRocket()
    {
        // Rocket flight always uses a fixed speed of 8, replacing any speed set earlier.
        speedX = 8f;
        moveRocket = true;
    }
}
