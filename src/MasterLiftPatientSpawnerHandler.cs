using System.Collections;
using UnityEngine;

/// <summary>
/// Brings a patient on a paramedic stretcher to the lift every liftPatientSeconds while none is
/// waiting, and fades the stretcher in and out for the lift, which closes after each fade.
/// </summary>
public class MasterLiftPatientSpawnerHandler : MonoBehaviour
{
    [SerializeField] private SOCacheLoader soCacheLoader;
    [SerializeField] private FloorLiftHandler floorLiftHandler;
    [SerializeField] private SpriteRenderer paramedicStretcher;
    [SerializeField] private float liftPatientSeconds = 60f;

    public bool isPatientWaiting;
    private float liftPatientCounter;

    private void Update()
    {
        if (isPatientWaiting)
        {
            return;
        }

        liftPatientCounter += Time.deltaTime;
        if (liftPatientCounter >= liftPatientSeconds)
        {
            liftPatientCounter = 0;
            isPatientWaiting = true;
            paramedicStretcher.sprite = soCacheLoader.patientLiftSprites[Random.Range(0, soCacheLoader.patientLiftSprites.Length)];
        }
    }

    public void ParamedicStretcherFadeIn()
    {
        StartCoroutine(FadeTo(1f, 1f));
    }

    public void ParamedicStretcherFadeOut()
    {
        StartCoroutine(FadeTo(0f, 1f));
    }

    private IEnumerator FadeTo(float aValue, float aTime)
    {
        float alpha = paramedicStretcher.color.a;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            paramedicStretcher.color = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
            yield return null;
        }
        paramedicStretcher.color = new Color(1, 1, 1, aValue);
        floorLiftHandler.CloseLift();
    }
}
