/*
 * Stores one quiz problem's data in four parts and persists them with ES2 under tags built from
 * category type, level and problem number. ContentDetails owns a lite part (question text, icon,
 * multiple-choice flag), a full part (answer, hints, choices, points), an optional special part
 * and the player's answer progress. Its Save and Load call the matching method on each part with
 * the same three numbers, so every tag is a prefix plus "type-level-problem", for example
 * "cd_id3-2-5" for type 3, level 2, problem 5. Load checks each tag with ES2.Exists before
 * reading, so a tag absent from the save file leaves that field's current value in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentDetails {
    public string contentId;
    /// <summary>
    /// One-based position within the level and the last number in every tag this object and its
    /// parts write; ContentHelper.Load passes i + 1 here.
    /// </summary>
    public int problemNumber;
    /// <summary>
    /// Decides whether Save and Load touch the special part at all.
    /// </summary>
    public bool isSpecial;
    public LiteContentDetails liteDetails;
    public FullContentDetails fullDetails;
    public SpecialContentDetails specialDetails;
    public AnswerContentDetails answerDetails;

    // constructor for base
    public ContentDetails(int theProblemNum)
    {
        problemNumber = theProblemNum;
        liteDetails = new LiteContentDetails();
        fullDetails = new FullContentDetails();
        specialDetails = new SpecialContentDetails();
        answerDetails = new AnswerContentDetails();
    }

    // constructor for special
    public ContentDetails(string theContentId, int theProblemNumber, bool theIsSpecial)
    {
        contentId = theContentId;
        problemNumber = theProblemNumber;
        isSpecial = theIsSpecial;
        answerDetails = new AnswerContentDetails();
    }

    public void AddLiteDetails(LiteContentDetails theLiteDetails)
    {
        liteDetails = theLiteDetails;
    }

    /// <summary>
    /// Writes into the existing lite part, so liteDetails must be non-null, which the id-based
    /// constructor alone does not give; isLoaded is not changed.
    /// </summary>
    public void UpdateLiteDetails(string theIconUrl, string theQuestion, bool theIsMultipleChoice)
    {
        liteDetails.iconUrl = theIconUrl;
        liteDetails.isMultipleChoice = theIsMultipleChoice;
        liteDetails.question = theQuestion;
    }

    public void AddFullDetails(FullContentDetails theFullDetails)
    {
        fullDetails = theFullDetails;
    }

    public void AddSpecialDetails(SpecialContentDetails theSpecialDetails)
    {
        specialDetails = theSpecialDetails;
    }

    /// <summary>
    /// Writes this problem and each present part under tags for the given type and level; each
    /// part's own Save and this method each end with writer.Save().
    /// </summary>
    public void Save(ES2Writer writer, int theTypeId, int theLevelNumber)
    {
        // With no content id nothing is written, and the lite, full and special parts are dropped
        // while answerDetails is kept.
        if (string.IsNullOrEmpty(contentId))
        {
            liteDetails = null;
            fullDetails = null;
            specialDetails = null;
            return;
        }

        writer.Write(contentId, "cd_id" + theTypeId + "-" + theLevelNumber + "-" + problemNumber);
        writer.Write(problemNumber, "cd_prblm" + theTypeId + "-" + theLevelNumber + "-" + problemNumber);
        writer.Write(isSpecial, "cd_spc" + theTypeId + "-" + theLevelNumber + "-" + problemNumber);
        if (liteDetails != null) { liteDetails.Save(writer, theTypeId, theLevelNumber, problemNumber); }
        // The full, special and answer parts are written only when their isLoaded flag is true,
        // while the lite part is written whenever it exists; the special part also needs
        // isSpecial.
        if (fullDetails != null && fullDetails.isLoaded) { fullDetails.Save(writer, theTypeId, theLevelNumber, problemNumber); }
        if (isSpecial && specialDetails != null && specialDetails.isLoaded) { specialDetails.Save(writer, theTypeId, theLevelNumber, problemNumber); }
        if (answerDetails != null && answerDetails.isLoaded) { answerDetails.Save(writer, theTypeId, theLevelNumber, problemNumber); }
        writer.Save();
    }

    /// <summary>
    /// problemNumber must already hold the constructor's value, because it forms the first tags
    /// read here.
    /// </summary>
    public void Load(ES2Reader reader, int theTypeId, int theLevelNumber)
    {
        string fileExtCode = UserManager.instance.saveDataFile + "?tag=";
        string tempTag = "cd_id" + theTypeId + "-" + theLevelNumber + "-" + problemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { contentId = reader.Read<string>(tempTag); }

        tempTag = "cd_prblm" + theTypeId + "-" + theLevelNumber + "-" + problemNumber;
        // The problem number read here is the one used in every tag that follows, including all
        // the parts' tags.
        if (ES2.Exists(fileExtCode + tempTag)) { problemNumber = reader.Read<int>(tempTag); }

        tempTag = "cd_spc" + theTypeId + "-" + theLevelNumber + "-" + problemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { isSpecial = reader.Read<bool>(tempTag); }

        // Each part is replaced by a fresh instance before loading, so values held in memory
        // before the call are discarded and fields whose tags are absent get the fresh instance's
        // defaults.
        liteDetails = new LiteContentDetails();
        liteDetails.Load(reader, theTypeId, theLevelNumber, problemNumber);

        fullDetails = new FullContentDetails();
        fullDetails.Load(reader, theTypeId, theLevelNumber, problemNumber);

        // The special part is created only for special problems; otherwise specialDetails keeps
        // whatever it held before the call.
        if (isSpecial)
        {
            specialDetails = new SpecialContentDetails();
            specialDetails.Load(reader, theTypeId, theLevelNumber, problemNumber);
        }

        answerDetails = new AnswerContentDetails();
        answerDetails.Load(reader, theTypeId, theLevelNumber, problemNumber);
    }
}

/// <summary>
/// Answer data for a problem: the correct answer, an answer URL and explanation, two hints, up to
/// six choices and three point values.
/// </summary>
public class FullContentDetails
{
    public string answer;
    public string answerUrl;
    public string answerDetails;
    public string[] answerHints;
    public List<string> answerChoices;
    public int pointsMax, pointsMin, pointsPercentageSub;
    public bool isLoaded;

    // constructor for base
    public FullContentDetails()
    {
        answerHints = new string[2];
        answerChoices = new List<string>();
    }

    // constructor for special
    public FullContentDetails(string theAnswerUrl, string theAnswer, string theAnswerDetails, 
        string theHint1, string theHint2, 
        string theChoice1, string theChoice2, string theChoice3, string theChoice4, string theChoice5, string theChoice6, 
        int thePointsMax, int thePointsMin, int thePointsPercentageSub)
    {
        // isLoaded is left false here; ContentDetails.Save writes this part only after a caller
        // sets it to true.
        answer = theAnswer;
        answerDetails = theAnswerDetails;
        answerUrl = theAnswerUrl;

        answerHints = new string[2];
        answerHints[0] = theHint1;
        answerHints[1] = theHint2;

        pointsMax = thePointsMax;
        pointsMin = thePointsMin;
        pointsPercentageSub = thePointsPercentageSub;

        // Null or empty choices are skipped, so the list keeps only filled choices in their given
        // order: passing "A", "B", "", null, "C", "" yields three entries A, B, C.
        answerChoices = new List<string>();
        AddChoiceToList(theChoice1);
        AddChoiceToList(theChoice2);
        AddChoiceToList(theChoice3);
        AddChoiceToList(theChoice4);
        AddChoiceToList(theChoice5);
        AddChoiceToList(theChoice6);
    }

    void AddChoiceToList(string theChoice)
    {
        if (!string.IsNullOrEmpty(theChoice))
        {
            answerChoices.Add(theChoice);
        }
    }

    /// <summary>
    /// Writes every field, isLoaded included, under "fcd_" tags; answerHints needs at least two
    /// slots.
    /// </summary>
    public void Save(ES2Writer writer, int theTypeId, int theLevelNumber, int theProblemNumber)
    {
        writer.Write(answer, "fcd_ansr" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(answerUrl, "fcd_aurl" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(answerDetails, "fcd_adtl" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(answerHints[0], "fcd_ahn1" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(answerHints[1], "fcd_ahn2" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        // The whole choice list is written as one ES2 value and read back with ReadList.
        writer.Write(answerChoices, "fcd_achs" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(pointsMax, "fcd_pmax" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(pointsMin, "fcd_pmin" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(pointsPercentageSub, "fcd_psub" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(isLoaded, "fcd_load" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Save();
    }

    /// <summary>
    /// A missing tag leaves the field as it was; answerChoices is replaced by the list read, not
    /// merged with it.
    /// </summary>
    public void Load(ES2Reader reader, int theTypeId, int theLevelNumber, int theProblemNumber)
    {
        string fileExtCode = UserManager.instance.saveDataFile + "?tag=";
        string tempTag = "fcd_ansr" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { answer = reader.Read<string>(tempTag); }

        tempTag = "fcd_aurl" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { answerUrl = reader.Read<string>(tempTag); }

        tempTag = "fcd_adtl" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { answerDetails = reader.Read<string>(tempTag); }

        tempTag = "fcd_ahn1" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { answerHints[0] = reader.Read<string>(tempTag); }

        tempTag = "fcd_ahn2" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { answerHints[1] = reader.Read<string>(tempTag); }

        tempTag = "fcd_achs" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { answerChoices = reader.ReadList<string>(tempTag); }

        tempTag = "fcd_pmax" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { pointsMax = reader.Read<int>(tempTag); }

        tempTag = "fcd_pmin" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { pointsMin = reader.Read<int>(tempTag); }

        tempTag = "fcd_psub" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { pointsPercentageSub = reader.Read<int>(tempTag); }

        tempTag = "fcd_load" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { isLoaded = reader.Read<bool>(tempTag); }
    }
}

/// <summary>
/// Extra data for special problems: two hints, the user's point total and an answered count.
/// </summary>
public class SpecialContentDetails
{
    public string[] answerHints;
    public int userPoints, totalAnswered;
    public bool isLoaded;

    public SpecialContentDetails()
    {
        answerHints = new string[2];
    }

    /// <summary>
    /// Like the full part's constructor, this one leaves isLoaded false.
    /// </summary>
    public SpecialContentDetails(string theHint1, string theHint2, int theUserPoints, int theTotalAnswered)
    {
        answerHints = new string[2];
        answerHints[0] = theHint1;
        answerHints[1] = theHint2;
        userPoints = theUserPoints;
        totalAnswered = theTotalAnswered;
    }

    /// <summary>
    /// Same tag scheme with an "scd_" prefix; storing isLoaded lets a reloaded part stay eligible
    /// for later saves.
    /// </summary>
    public void Save(ES2Writer writer, int theTypeId, int theLevelNumber, int theProblemNumber)
    {
        writer.Write(answerHints[0], "scd_hnt1" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(answerHints[1], "scd_hnt2" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(userPoints, "scd_dmnd" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(totalAnswered, "scd_answ" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(isLoaded, "scd_load" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Save();
    }

    public void Load(ES2Reader reader, int theTypeId, int theLevelNumber, int theProblemNumber)
    {
        string fileExtCode = UserManager.instance.saveDataFile + "?tag=";
        string tempTag = "scd_hnt1" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { answerHints[0] = reader.Read<string>(tempTag); }

        tempTag = "scd_hnt2" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { answerHints[1] = reader.Read<string>(tempTag); }

        tempTag = "scd_dmnd" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { userPoints = reader.Read<int>(tempTag); }

        tempTag = "scd_answ" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { totalAnswered = reader.Read<int>(tempTag); }

        tempTag = "scd_load" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { isLoaded = reader.Read<bool>(tempTag); }
    }
}

/// <summary>
/// The player's progress on one problem: attempts, whether it was switched to multiple choice, a
/// string of removed choices, the score, which of the two hints were used, and whether the result
/// reached the server.
/// </summary>
public class AnswerContentDetails
{
    public int totalAttempt;
    public bool isTurnedToMultipleChoice;
    public string deletedChoices;
    public int score;
    public bool[] hintUsed;
    public bool isSentToServer;
    public bool isLoaded;

    /// <summary>
    /// Starts with zero attempts, an empty deletedChoices string and both hints unused; score and
    /// the remaining flags keep their defaults of 0 and false.
    /// </summary>
    public AnswerContentDetails()
    {
        totalAttempt = 0;
        isTurnedToMultipleChoice = false;
        deletedChoices = string.Empty;
        hintUsed = new bool[2];
        for (int i = 0; i < hintUsed.Length; i++)
        {
            hintUsed[i] = false;
        }
    }

    /// <summary>
    /// Writes under "acd_" tags; the two hint flags are stored separately, so hintUsed needs at
    /// least two entries.
    /// </summary>
    public void Save(ES2Writer writer, int theTypeId, int theLevelNumber, int theProblemNumber)
    {
        writer.Write(totalAttempt, "acd_atmp" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(isTurnedToMultipleChoice, "acd_ttmc" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(deletedChoices, "acd_dlcs" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(score, "acd_scre" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(hintUsed[0], "acd_hnt1" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(hintUsed[1], "acd_hnt2" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(isSentToServer, "acd_srvr" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(isLoaded, "acd_load" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Save();
    }

    /// <summary>
    /// Reads back the same eight tags; the isLoaded value restored here is what ContentDetails.Save
    /// checks before writing this part again.
    /// </summary>
    public void Load(ES2Reader reader, int theTypeId, int theLevelNumber, int theProblemNumber)
    {
        string fileExtCode = UserManager.instance.saveDataFile + "?tag=";
        string tempTag = "acd_atmp" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { totalAttempt = reader.Read<int>(tempTag); }

        tempTag = "acd_ttmc" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { isTurnedToMultipleChoice = reader.Read<bool>(tempTag); }

        tempTag = "acd_dlcs" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { deletedChoices = reader.Read<string>(tempTag); }

        tempTag = "acd_scre" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { score = reader.Read<int>(tempTag); }

        tempTag = "acd_hnt1" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { hintUsed[0] = reader.Read<bool>(tempTag); }

        tempTag = "acd_hnt2" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { hintUsed[1] = reader.Read<bool>(tempTag); }

        tempTag = "acd_srvr" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { isSentToServer = reader.Read<bool>(tempTag); }

        tempTag = "acd_load" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { isLoaded = reader.Read<bool>(tempTag); }
    }
}

/// <summary>
/// Summary shown before a problem is opened: question text, icon URL and whether it is multiple
/// choice.
/// </summary>
public class LiteContentDetails
{
    public string question, iconUrl;
    public bool isMultipleChoice, isLoaded;

    public LiteContentDetails()
    {
    }

    /// <summary>
    /// The multiple-choice flag arrives as an int and is true only for exactly 1, so 2 gives false;
    /// this constructor also marks the part loaded.
    /// </summary>
    public LiteContentDetails(string theQuestion, string theIconUrl, int theIsMultipleChoice)
    {
        question = theQuestion;
        iconUrl = theIconUrl;
        isMultipleChoice = theIsMultipleChoice == 1;
        isLoaded = true;
    }

    /// <summary>
    /// Changes the same three fields as the constructor but leaves isLoaded untouched.
    /// </summary>
    public void UpdateQuestion(string theQuestion, string theIconUrl, int theIsMultipleChoice)
    {
        question = theQuestion;
        iconUrl = theIconUrl;
        isMultipleChoice = theIsMultipleChoice == 1;
    }

    /// <summary>
    /// isLoaded is not written, so after Load it keeps the fresh instance's false.
    /// </summary>
    public void Save(ES2Writer writer, int theTypeId, int theLevelNumber, int theProblemNumber)
    {
        writer.Write(question, "lcd_qstn" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(iconUrl, "lcd_qurl" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Write(isMultipleChoice, "lcd_ismc" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber);
        writer.Save();
    }

    public void Load(ES2Reader reader, int theTypeId, int theLevelNumber, int theProblemNumber)
    {
        string fileExtCode = UserManager.instance.saveDataFile + "?tag=";
        string tempTag = "lcd_qstn" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { question = reader.Read<string>(tempTag); }

        tempTag = "lcd_qurl" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { iconUrl = reader.Read<string>(tempTag); }

        tempTag = "lcd_ismc" + theTypeId + "-" + theLevelNumber + "-" + theProblemNumber;
        if (ES2.Exists(fileExtCode + tempTag)) { isMultipleChoice = reader.Read<bool>(tempTag); }
    }
}
