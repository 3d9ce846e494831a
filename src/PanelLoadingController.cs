/*
 * Static Show and Hide toggle the loading panel of the instance whose Awake ran last, so such an
 * instance must already exist.
 */
using UnityEngine;

public class PanelLoadingController : MonoBehaviour
{
    public GameObject panelLoading;

    private static PanelLoadingController instance;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        instance.panelLoading.SetActive(true);
    }

    public static void Hide()
    {
        instance.panelLoading.SetActive(false);
    }
}
