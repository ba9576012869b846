/*
 * Declares serializable containers for room lists by category and for staff, each held under a
 * single root field as JsonUtility expects, plus the enums shared across the game for rooms,
 * staff, currencies, menus and hospital views.
 */
using System;
using System.Collections.Generic;

//UNITY TYPE

//UTILITY ROOM
[Serializable]
public class UtilityRoomJsonWrapper
{
    /// <summary>
    /// Single root field that the JSON text maps onto; JsonUtility matches by field name, so
    /// renaming it breaks reading of existing saves.
    /// </summary>
    public UtilityRoomData utilityRoomData;
}

[Serializable]
public class UtilityRoomData
{
    /// <summary>
    /// Initialized so a newly constructed instance holds an empty list rather than null.
    /// </summary>
    public List<Room> utilityRoomList = new List<Room>();
}

//MEDICAL FACILITY
[Serializable]
public class MedicalFacilityJsonWrapper
{
    public MedicalFacilityData medicalFacilityData;
}

[Serializable]
public class MedicalFacilityData
{
    public List<Room> medicalFacilityRoomList = new List<Room>();
}

//CONSUMER ROOM
[Serializable]
public class ConsumerRoomJsonWrapper
{
    public ConsumerRoomData consumerRoomData;
}

[Serializable]
public class ConsumerRoomData
{
    public List<Room> consumerRoomList = new List<Room>();
}

//WARD ROOM
[Serializable]
public class WardRoomJsonWrapper
{
    public WardRoomData wardRoomData;
}

[Serializable]
public class WardRoomData
{
    public List<Room> wardRoomList = new List<Room>();
}

//STAFF
[Serializable]
public class StaffJsonWrapper
{
    public StaffData staffData;
}

[Serializable]
public class StaffData
{
    public List<Staff> staff = new List<Staff>();
}

public enum HoomanType {Staff, Patient}

public enum PatientGender {None, Male, Female }

public enum JobTitle {None, Any, Doctors, Surgeons, Nurses, Assistants, Securities, Chefs, Janitors };

public enum RoomRarity { None, Bronze, Silver, Gold }

public enum RoomType { None, UtilityRoom, MedicalFacility, ConsumerRoom , WardRoom }

public enum SpecialRoomType { None, MaintenanceRoom }

public enum HospitalType { None, MiniHospital, PatientsWard }

/// <summary>
/// Declaration order matters: the ward upgrade code casts First, Second and Third to 0, 1 and 2 and
/// uses them as furniture list indices. None, with value 4, is skipped there before any indexing.
/// </summary>
public enum FurniturePosition { First, Second, Third, Fourth, None }

public enum SkinType { Escalator, Roof, Lift }

public enum CurrencyType { None, Money, Gem, BlueprintTicket, StaffTicket, Blueprint, VIPCard }

public enum BottomMenuState { None, Tower, Staff, Quest, Lift, Library, Shop }

public enum MilestoneType { None, Player, Room, Staff, Patient }


public enum StaffStatsType {None, Knowledge, Fame, MaxStamina}

public enum StaffPanelType { All, Doctor, Nurse, Surgeon, Misc};

public enum StaffSortType { All, Star1, Star2, Star3, Knowledge, Fame, HighestStamina, LowestStamina, Doctor, Nurse, Surgeon, Assistant, Janitor, Idle };


//SO
public enum SoCacheloader { None, Doctor, Surgeon, Nurse, Misc }



public enum MailMenuState { None, Mail }
