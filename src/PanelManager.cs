/*
 * showPanel activates each registered panel whose object name matches and deactivates the rest; an
 * unknown name hides them all.
 */
using UnityEngine;

public class PanelManager : MonoBehaviour
{
    public GameObject[] panels;

    private static PanelManager instance;

    void Awake()
    {
        instance = this;
    }

    public static void showPanel(string name)
    {
        foreach (GameObject panel in instance.panels)
        {
            panel.SetActive(panel.name == name);
        }
    }
}
