/*
 * Serializable record of one staff member: identity, level and experience, stamina, case count,
 * placement, job, two stat blocks, passives and maintained floors. Every constructor creates fresh
 * stats and lists, so none is null after construction. The constructors that take a name also
 * start at level 1 with 0 of 100 experience.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Staff
{
    public int staffID;
    public string staffName;

    public int staffLevel;
    public int currentExperience;
    public int experienceRequired;
    public int statsPointAvailable;

    public int stamina;

    public int caseAmount;

    public string roomName;
    public HospitalType hospitalType;
    public SoCacheloader jobType;
    public JobTitle jobTitle;

    public StaffStats staffStats;
    public StaffStats staffMainStats;

    public List<StaffPassive> staffPassives;

    public List<int> floorMaintained;

    public int floorNumber = 999; //999 means it's not in any floor yet.

    /// <summary>
    /// The parameterless constructor sets the job type and title to None and leaves level and
    /// experience at zero.
    /// </summary>
    public Staff()
    {
        jobType = SoCacheloader.None;
        jobTitle = JobTitle.None;

        staffStats = new StaffStats();
        staffMainStats = new StaffStats();

        staffPassives = new List<StaffPassive>();

        floorMaintained = new List<int>();
    }

    public Staff(string newName, SoCacheloader newJobType, JobTitle newJobTitle)
    {
        staffName = newName;
        jobType = newJobType;
        jobTitle = newJobTitle;

        staffStats = new StaffStats();
        staffMainStats = new StaffStats();

        staffLevel = 1;
        currentExperience = 0;
        experienceRequired = 100;

        staffPassives = new List<StaffPassive>();

        floorMaintained = new List<int>();
    }

    public Staff(string newName, SoCacheloader newJobType, JobTitle newJobTitle, StaffStats newStaffStats)
    {
        staffName = newName;
        jobType = newJobType;
        jobTitle = newJobTitle;
        staffStats = newStaffStats;
        staffMainStats = new StaffStats();

        staffLevel = 1;
        currentExperience = 0;
        experienceRequired = 100;

        staffPassives = new List<StaffPassive>();

        floorMaintained = new List<int>();
    }
}
