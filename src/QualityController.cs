/*
 * Samples frame rate over up to three game runs and, if it stays high, raises the quality level
 * and saves a high-end flag. Awake keeps one persistent instance and starts the check; FpsControl
 * follows GameManager.isRunning to toggle isCalculating, which Update reads.
 */
using UnityEngine;
using System.Collections;

public class QualityController : MonoBehaviour
{
    static QualityController instance = null;
    private bool isCalculating;
    private float fpsTotal;
    private float minFps;
    private int totalUpdate;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);

            Application.targetFrameRate = 60;

            HighEndDeviceCheck();

            // Update stays off until FpsControl finishes its first round, so that round gathers no
            // samples; disabling does not stop the coroutine.
            this.enabled = false;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isCalculating)
        {
            return;
        }

        totalUpdate++;
        // Frame rate is 1 / deltaTime; a 0.02 s frame adds 50.
        fpsTotal += (1.0f / Time.deltaTime);
        if (1.0f / Time.deltaTime < minFps)
        {
            minFps = (1.0f / Time.deltaTime);
        }
    }


    public void HighEndDeviceCheck()
    {
        // Any level cycle above -1 ends the check by destroying this object.
        if (SaveLoadManager.getLevelCycle() > -1)
        {
            Destroy(gameObject);
            return;
        }

        SaveLoadManager.setHighEndDevice(0);
        QualitySettings.SetQualityLevel(2);
        StartCoroutine("FpsControl");
    }

    IEnumerator FpsControl()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitUntil(() => GameManager.isRunning == true);
            isCalculating = true;
            Debug.Log("logging fps");
            yield return new WaitUntil(() => GameManager.isRunning == false);
            isCalculating = false;
            Debug.Log(fpsTotal / totalUpdate);

            if (i == 0)
            {
                minFps = 999999;
                this.enabled = true;
            }

            // A dip below 45 ends the rounds early, and the upgrade test below then fails.
            if (minFps < 45)
            {
                break;
            }
        }

        Debug.Log("Minimum FPS: " + minFps + " | Average FPS: " + fpsTotal / totalUpdate + " | Upgrading quality: " + ((fpsTotal / totalUpdate > 55.0f) && (minFps > 45)));

        // Both limits must hold: a mean of 58 with a 44 dip stays at level 2.
        if ((fpsTotal / totalUpdate > 55.0f) && (minFps > 45))
        {
            QualitySettings.SetQualityLevel(3);
            SaveLoadManager.setHighEndDevice(1);
        }

        this.enabled = false;
    }
}
