/*
 * Holds a UIController reference and two helpers that set Time.timeScale to zero: one only while
 * isPaused is set, the other after a 0.01 s wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TimeScale : MonoBehaviour {

    public UIController UITroller;

    void Start()
	{
    }

	void TimeScaleEvent()
	{
        if (UITroller.isPaused == true)
        {
            Time.timeScale = 0;
        }
    }

    private IEnumerator delayEvent()
    {
        yield return new WaitForSeconds(0.01f);
        Time.timeScale = 0f;
    }
}
