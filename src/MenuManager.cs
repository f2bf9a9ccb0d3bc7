/*
 * Main-menu button handlers: begin loads scene index 1 and quit exits the application. The credit
 * and rules panels open from their buttons and close again with Escape. The state field records
 * which panel was opened last.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public GameObject Credit;
    public GameObject rules;
    private int state;
    /*0 = nothing
      1 = credit
      2 = rules
     */

    public void begin()
    {
        SceneManager.LoadScene(1);
    }

    public void quit()
    {
        Application.Quit();
    }

    public void CreditMenu()
    {
        state = 1;
        Credit.SetActive(true);
    }

    public void rule()
    {
        state = 2;
        rules.SetActive(true);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (state)
            {
                case 1:
                    Credit.SetActive(false);
                    break;
                case 2:
                    rules.SetActive(false);
                    break;
            }
        }
    }
}
