/*
 * Holds one posted answer to a question as plain public fields: ids, author name and avatar URL,
 * answer text, post and edit dates, an edit permission flag, like and dislike counts, and the
 * current user's own like and dislike flags.
 */
using UnityEngine;

public class AnswerContent {
    public string answerId, questionId, userId, userName, datePosted, dateModified, userAvatarUrl, details;
    public bool canBeEdited, likedByMe, dislikedByMe;
    public int totalLikes, totalDislikes;

    /// <summary>
    /// The user id parameter comes before the question id parameter, the reverse of the field
    /// order, so callers must pass them in this order.
    /// </summary>
    public AnswerContent(string theAnswerId, string theUserId, string theQuestionId, string theUserName, string theUserAvatarUrl, string theDesc, string theDatePosted, string theDateModified, bool theCanBeEdited, int theTotalLikes, int theTotalDislikes, bool theLikedByMe, bool theDislikedByMe)
    {
        answerId = theAnswerId;
        questionId = theQuestionId;
        userId = theUserId;
        userName = theUserName;
        userAvatarUrl = theUserAvatarUrl;
        details = theDesc;
        datePosted = theDatePosted;
        dateModified = theDateModified;
        canBeEdited = theCanBeEdited;
        totalLikes = theTotalLikes;
        totalDislikes = theTotalDislikes;
        likedByMe = theLikedByMe;
        dislikedByMe = theDislikedByMe;
    }
}
