/*
 * Quits the application after Escape is held longer than timeBeforeQuit seconds. Releasing Escape
 * resets the timer.
 */
using UnityEngine;

public class quitAfterEscapeForTime : MonoBehaviour
{

    public float timeBeforeQuit = 1;
    float timer = 0;
    
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            timer += Time.deltaTime;
            if (timer > timeBeforeQuit)
            {
                Application.Quit();
            }
        }
        else if (timer != 0)
        {
            timer = 0;
        }
    }
}
