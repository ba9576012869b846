using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The patient selection canvas of a ward's room status: lists the in-patients waiting to be
/// admitted and admits the one picked onto the selected ward, in its first free bed. Patient
/// generation pauses while the canvas is open.
/// </summary>
public class PatientSelectionControlHandler : MonoBehaviour
{
    [SerializeField] private AdmittedPatientSaveLoadData admittedPatientSaveLoadData;
    [SerializeField] private AdmittedPatientDataHandler admittedPatientDataHandler;
    [SerializeField] private WardSaveLoadData wardSaveLoadData;
    [SerializeField] private WardDataHandler wardDataHandler;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private GameObject patientSelectionCanvas;
    [SerializeField] private GameObject patientListHolder;

    public void ActivatePatientSelectionCanvas()
    {
        patientSelectionCanvas.SetActive(true);
        AdmittedPatientDataHandler.inPatientSelectionMenu = true;
        List<AdmittedPatient> waiting = GetWaitingPatients();
        for (int i = 0; i < patientListHolder.transform.childCount; i++)
        {
            Transform line = patientListHolder.transform.GetChild(i);
            line.gameObject.SetActive(i < waiting.Count);
            if (i < waiting.Count)
            {
                line.GetComponent<TextMeshProUGUI>().text = waiting[i].patietnNickName + " (" + waiting[i].age + "), health " + waiting[i].health + "/" + waiting[i].maxHealth;
            }
        }
    }

    public void DeactivatePatientSelectionCanvas()
    {
        patientSelectionCanvas.SetActive(false);
        AdmittedPatientDataHandler.inPatientSelectionMenu = false;
    }

    /// <summary>
    /// Admits the waiting patient at this place in the list, if the ward has a free bed.
    /// </summary>
    public void AdmitPatientButton(int waitingIndex)
    {
        List<AdmittedPatient> waiting = GetWaitingPatients();
        Ward ward = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected];
        int bed = System.Array.IndexOf(ward.patientID, 0);
        if (bed < 0)
        {
            popupCanvasManager.ActivatePopupError("Ward is full");
            return;
        }

        AdmittedPatient patient = waiting[waitingIndex];
        patient.isAdmitted = true;
        patient.floorNumber = FloorDataHandler.currentFloorSelected;
        patient.roomName = ward.roomName;
        ward.patientID[bed] = patient.patientID;
        wardSaveLoadData.SaveWardData();
        admittedPatientSaveLoadData.SaveAdmittedPatientData();

        admittedPatientDataHandler.InstantiatePatientOnFloor(patient);
        DeactivatePatientSelectionCanvas();
    }

    private List<AdmittedPatient> GetWaitingPatients()
    {
        List<AdmittedPatient> waiting = new List<AdmittedPatient>();
        foreach (AdmittedPatient patient in admittedPatientSaveLoadData.admittedPatientData.patients)
        {
            if (!patient.isAdmitted)
            {
                waiting.Add(patient);
            }
        }
        return waiting;
    }
}
