/*
 * Any left click or tap destroys this panel, shows BtnStop again and clears
 * canvasManager.isAliveCanvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class TuroPanel : MonoBehaviourHelper
{
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Object.DestroyObject(this.gameObject);
            GameObject.FindGameObjectWithTag("UI").transform.Find("BtnStop").gameObject.SetActive(true);
            canvasManager.isAliveCanvas = false;
        }
    }
}
