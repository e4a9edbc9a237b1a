/*
 * Models a poll question with up to ten answer texts, plus a shorter listing form. The constructor
 * fills the ten answer texts, and results arrive later. SetAnswer stores per-option counts and
 * their fractions of a total. SetMyAnswer stores the user's own per-option values. Until those
 * setters run, their arrays stay null, so readers must call them first or check for null.
 */
using UnityEngine;

public class QuestionContent
{
	public string questionId;
	public string datePosted;
	public string title;
	public string details;
	public int minAnswers;
	public int maxAnswers;
	public int totalAnswers;
	public string[] answers;

	/// <summary>
	/// Set only by SetAnswer and separate from totalAnswers, which the constructor fills.
	/// </summary>
	public int totalAnswer;
	public int[] totalAnswerArray;
	public float[] totalAnswerPercentage;
	public int[] myAnswer;

	public bool isAnswered;
	public bool isShared;

	public QuestionContent(string theId, string theTitle, string theDesc, int theMinAnswers, int theMaxAnswers, int theTotalAnswers, string theAnswer1,string theAnswer2,string theAnswer3,string theAnswer4,string theAnswer5,string theAnswer6,string theAnswer7,string theAnswer8,string theAnswer9,string theAnswer10, string theDate, bool theIsAnswered, bool theIsShared)
	{
		questionId = theId;
		title = theTitle;
		details = theDesc;
		datePosted = theDate;
		isAnswered = theIsAnswered;
		minAnswers = theMinAnswers;
		maxAnswers = theMaxAnswers;
		isShared = theIsShared;
		totalAnswers = theTotalAnswers;
		// Always ten slots regardless of minAnswers and maxAnswers; slot i holds theAnswer(i+1),
		// and null arguments stay null.
		answers = new string[10];
		answers[0] = theAnswer1;
		answers[1] = theAnswer2;
		answers[2] = theAnswer3;
		answers[3] = theAnswer4;
		answers[4] = theAnswer5;
		answers[5] = theAnswer6;
		answers[6] = theAnswer7;
		answers[7] = theAnswer8;
		answers[8] = theAnswer9;
		answers[9] = theAnswer10;
	}

	public void SetAnswer(int theTotalAnswer, int theTotalAnswer1, int theTotalAnswer2, int theTotalAnswer3, int theTotalAnswer4, int theTotalAnswer5, int theTotalAnswer6, int theTotalAnswer7,int theTotalAnswer8, int  theTotalAnswer9, int theTotalAnswer10)
	{
		totalAnswer = theTotalAnswer;
		// Slot i holds the count for answers[i]; each call replaces any earlier array.
		totalAnswerArray = new int[10];
		totalAnswerArray [0] = theTotalAnswer1;
		totalAnswerArray [1] = theTotalAnswer2;
		totalAnswerArray [2] = theTotalAnswer3;
		totalAnswerArray [3] = theTotalAnswer4;
		totalAnswerArray [4] = theTotalAnswer5;
		totalAnswerArray [5] = theTotalAnswer6;
		totalAnswerArray [6] = theTotalAnswer7;
		totalAnswerArray [7] = theTotalAnswer8;
		totalAnswerArray [8] = theTotalAnswer9;
		totalAnswerArray [9] = theTotalAnswer10;

		totalAnswerPercentage = new float[10];

		// Each slot is a count divided by theTotalAnswer, a fraction rather than a percent: 3 of
		// 12 gives 0.25. Float division never throws, so a zero total gives NaN for a zero count
		// and positive infinity for a positive one.
		totalAnswerPercentage [0] = ((float)theTotalAnswer1) / ((float)theTotalAnswer);
		totalAnswerPercentage [1] = ((float)theTotalAnswer2) / ((float)theTotalAnswer);
		totalAnswerPercentage [2] = ((float)theTotalAnswer3) / ((float)theTotalAnswer);
		totalAnswerPercentage [3] = ((float)theTotalAnswer4) / ((float)theTotalAnswer);
		totalAnswerPercentage [4] = ((float)theTotalAnswer5) / ((float)theTotalAnswer);
		totalAnswerPercentage [5] = ((float)theTotalAnswer6) / ((float)theTotalAnswer);
		totalAnswerPercentage [6] = ((float)theTotalAnswer7) / ((float)theTotalAnswer);
		totalAnswerPercentage [7] = ((float)theTotalAnswer8) / ((float)theTotalAnswer);
		totalAnswerPercentage [8] = ((float)theTotalAnswer9) / ((float)theTotalAnswer);
		totalAnswerPercentage [9] = ((float)theTotalAnswer10) / ((float)theTotalAnswer);
	}

	public void SetMyAnswer(int theTotalAnswer1, int theTotalAnswer2, int theTotalAnswer3, int theTotalAnswer4, int theTotalAnswer5, int theTotalAnswer6, int theTotalAnswer7,int theTotalAnswer8, int  theTotalAnswer9, int theTotalAnswer10)
	{
		// Values are stored as passed, with no check against minAnswers or maxAnswers; slot i
		// lines up with answers[i].
		myAnswer = new int[10];
		myAnswer [0] = theTotalAnswer1;
		myAnswer [1] = theTotalAnswer2;
		myAnswer [2] = theTotalAnswer3;
		myAnswer [3] = theTotalAnswer4;
		myAnswer [4] = theTotalAnswer5;
		myAnswer [5] = theTotalAnswer6;
		myAnswer [6] = theTotalAnswer7;
		myAnswer [7] = theTotalAnswer8;
		myAnswer [8] = theTotalAnswer9;
		myAnswer [9] = theTotalAnswer10;
	}
}

public class QuestionContentLite
{
	public string questionId;
	public string datePosted;
	public string title;
	public int numReplies;
	public bool isReplied;
	public int amount;

	/// <summary>
	/// Listing form with a reply count and an amount but no answer texts or results.
	/// </summary>
	public QuestionContentLite(string theId, string theTitle, string theDate, int theNumReplies, bool theIsReplied, int theAmount)
	{
		questionId = theId;
		title = theTitle;
		datePosted = theDate;
		numReplies = theNumReplies;
		isReplied = theIsReplied;
		amount = theAmount;
	}
}
