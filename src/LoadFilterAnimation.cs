/*
 * Fades a white overlay in. While whiteEnd is false, Update starts FadeTo; once a fade finishes it
 * sets whiteEnd, and from then on each frame makes the overlay transparent and hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadFilterAnimation : MonoBehaviour
{
    [SerializeField] Image loadFilterBlack;
    [SerializeField] GameObject loadFilterWhite;

    bool whiteEnd;
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(this.gameObject.activeSelf)
        {
            loadFilterWhite.SetActive(true);
        }
        

        if (!whiteEnd)
        {
            StartCoroutine(FadeTo(1, 1));
        }
        else
        {
            loadFilterWhite.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            loadFilterWhite.SetActive(false);
        }
    }

    IEnumerator FadeTo(float aValue, float aTime)
    {
        float alpha = loadFilterWhite.GetComponent<Image>().color.a;
        // t advances by deltaTime/aTime, so the loop spans about aTime seconds; with aTime 1 and a
        // start alpha of 0, alpha is about 0.5 after half a second.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
            loadFilterWhite.GetComponent<Image>().color = newColor;
            yield return null;
        }
        whiteEnd = true;
    }
}
