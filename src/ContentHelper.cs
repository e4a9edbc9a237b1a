/*
 * Holds quiz content as a tree, with one category per type id holding one helper per level, each
 * holding that level's problems, and saves or loads it with ES2. QuestionCategories.Save walks its
 * levels and each ContentHelper.Save walks its problems, passing type id and level down so tags
 * stay distinct, for example "ch_prblm3-2" for type 3, level 2. Load works top-down in the same
 * way: it reads a count, then builds and loads that many children numbered from 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentHelper {
    /// <summary>
    /// level and totalProblems form the tags, and totalProblems, not the list length, sets how many
    /// problems Load creates.
    /// </summary>
    public int level, totalProblems;
    public bool canBeAccessed;
    public List<ContentDetails> contentDetails;
    
    public ContentHelper(int theLevel)
    {
        level = theLevel;
        contentDetails = new List<ContentDetails>();
        canBeAccessed = false;
    }

    public ContentHelper(int theLevel, int theTotalProblem)
    {
        level = theLevel;
        totalProblems = theTotalProblem;
        canBeAccessed = false;
        contentDetails = new List<ContentDetails>();
    }

    public void AddContentDetails(ContentDetails theContentDetails)
    {
        contentDetails.Add(theContentDetails);
    }

    /// <summary>
    /// Sets the id and special flag on the object passed in; the list itself is neither searched
    /// nor changed.
    /// </summary>
    public void UpdatecontentDetails(ContentDetails theContentDetails, string theContentId, bool theIsSpecial)
    {
        theContentDetails.contentId = theContentId;
        theContentDetails.isSpecial = theIsSpecial;
    }

    public void Save(ES2Writer writer, int theTypeId)
    {
        writer.Write(level, "ch_lvl" + theTypeId + "-" + level);
        writer.Write(totalProblems, "ch_prblm" + theTypeId + "-" + level);
        writer.Write(canBeAccessed, "ch_accsd" + theTypeId + "-" + level);
        for (int i = 0; i < contentDetails.Count; i++)
        {
            contentDetails[i].Save(writer, theTypeId, level);
        }
        writer.Save();
    }

    /// <summary>
    /// Tags after the first use the level just read, and new problems are appended to the list
    /// rather than replacing existing entries.
    /// </summary>
    public void Load(ES2Reader reader, int theTypeId)
    {
        string fileExtCode = UserManager.instance.saveDataFile + "?tag=";
        string tempTag = "ch_lvl" + theTypeId + "-" + level;
        if (ES2.Exists(fileExtCode + tempTag)) { level = reader.Read<int>(tempTag); }

        tempTag = "ch_prblm" + theTypeId + "-" + level;
        if (ES2.Exists(fileExtCode + tempTag)) { totalProblems = reader.Read<int>(tempTag); }

        tempTag = "ch_accsd" + theTypeId + "-" + level;
        if (ES2.Exists(fileExtCode + tempTag)) { canBeAccessed = reader.Read<bool>(tempTag); }

        // Problems are numbered 1 to totalProblems; a count of 0, or a missing tag that leaves it
        // at 0, loads none.
        for (int i = 0; i < totalProblems; i++)
        {
            ContentDetails tempContentDetails = new ContentDetails(i + 1);
            tempContentDetails.Load(reader, theTypeId, level);
            contentDetails.Add(tempContentDetails);
        }
    }
}

public class QuestionCategories
{
    public int typeId;
    public string name;
    public string desc;
    public bool isSpecial;
    public int totalLevels;
    public List<ContentHelper> contentList;

    // constructor for base
    public QuestionCategories(int theId)
    {
        typeId = theId;
        contentList = new List<ContentHelper>();
    }

    // constructor for update
    public QuestionCategories(int theId, string theName, string theDesc, int theTotalLevels, int theIsSpecial)
    {
        typeId = theId;
        name = theName;
        desc = theDesc;
        // Any nonzero flag counts as special, so 1 and 2 both give true.
        isSpecial = theIsSpecial != 0;
        totalLevels = theTotalLevels;
        contentList = new List<ContentHelper>();
    }

    public void UpdateCategories(int theId, string theName, string theDesc, int theTotalLevels, int theIsSpecial)
    {
        typeId = theId;
        name = theName;
        desc = theDesc;
        isSpecial = theIsSpecial != 0;
        totalLevels = theTotalLevels;
        // Existing levels are kept; only a null list is replaced.
        if (contentList == null) { contentList = new List<ContentHelper>(); }
    }

    public void Save(ES2Writer writer)
    {
        writer.Write(typeId, "qc_typeid" + typeId);
        writer.Write(name, "qc_name" + typeId);
        writer.Write(desc, "qc_desc" + typeId);
        writer.Write(isSpecial, "qc_spc" + typeId);
        writer.Write(totalLevels, "qc_lvl" + typeId);
        for (int i = 0; i < contentList.Count; i++)
        {
            Debug.Log("i : " + i);
            contentList[i].Save(writer, typeId);
        }
        writer.Save();
    }

    /// <summary>
    /// typeId must already be set, since it builds the first tag; levels 1 to totalLevels are then
    /// appended to contentList.
    /// </summary>
    public void Load(ES2Reader reader)
    {
        string fileExtCode = UserManager.instance.saveDataFile + "?tag=";
        string tempTag = "qc_typeid" + typeId;
        if (ES2.Exists(fileExtCode + tempTag)) { typeId = reader.Read<int>(tempTag); }

        tempTag = "qc_name" + typeId;
        if (ES2.Exists(fileExtCode + tempTag)) { name = reader.Read<string>(tempTag); }

        tempTag = "qc_desc" + typeId;
        if (ES2.Exists(fileExtCode + tempTag)) { desc = reader.Read<string>(tempTag); }

        tempTag = "qc_spc" + typeId;
        if (ES2.Exists(fileExtCode + tempTag)) { isSpecial = reader.Read<bool>(tempTag); }

        tempTag = "qc_lvl" + typeId;
        if (ES2.Exists(fileExtCode + tempTag)) { totalLevels = reader.Read<int>(tempTag); }

        for (int i = 0; i < totalLevels; i++)
        {
            ContentHelper tempContentHelper = new ContentHelper(i + 1);
            tempContentHelper.Load(reader, typeId);
            contentList.Add(tempContentHelper);
        }
    }
}
