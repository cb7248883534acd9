/*
 * Splash scene that loads Game after 3.5 seconds and holds a tap sequence that toggles the stored
 * admin value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneTransmission : MonoBehaviour
{
    int _pressCount = 0;

    public GameObject adminIndicator;

    // Start is called before the first frame update
    void Start()
    {
        if (SaveLoadManager.getRateStatus() == 1)
        {
            SaveLoadManager.setRateStatus(0);
        }

        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(3.5f);
        SceneManager.LoadScene("Game");
    }


    public void OnThreeTapButton()
    {
        _pressCount++;
    }

    public void OnOneTapButton()
    {
        // Four or more three-tap presses must come before a one-tap press, or the count resets; it
        // is not cleared after a toggle.
        if (_pressCount<4)
        {
            _pressCount = 0;
            return;
        }
        // Writes 12 when isAdmin is true and 55 otherwise, and the color then reads the new value.
        SaveLoadManager.setAdminRights(SaveLoadManager.isAdmin() ? 12 : 55);
        adminIndicator.SetActive(true);
        adminIndicator.GetComponent<SpriteRenderer>().color = SaveLoadManager.isAdmin() ? Color.white : Color.red;
    }
}
