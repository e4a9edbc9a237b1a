/*
 * Collects the string constants of the app's server protocol: error messages, base addresses and
 * entry scripts, query-string pieces and request names. HttpConnection joins a base address with
 * an entry script to reach the live or test endpoint, and it reports the request-type error when
 * it gets no action name. All members are const, so their values are copied into every caller at
 * build time, and changing one means rebuilding those callers.
 */
namespace Communication
{

    public class ConstCommunication
    {
        /// <summary>
        /// Errors are handed back through HttpConnection's ref errMsg rather than thrown;
        /// getRequest writes the request-type message when actionType is null or empty.
        /// </summary>
        public const string VARIABLE_ERROR_INVALID_USERID_PARAM = "ERROR: Invalid User ID";
        public const string VARIABLE_ERROR_INVALID_TOKEN_KEY_PARAM = "ERROR: Invalid token key";
        public const string VARIABLE_ERROR_INVALID_REQUEST_TYPE_PARAM = "ERROR: Invalid request type";
        public const string VARIABLE_ERROR_INVALID_PARAMS_LIST = "ERROR: Invalid params list";

        /// <summary>
        /// Shares the ERROR: prefix with the messages above.
        /// </summary>
        public const string SERVER_CONNECTION_ERROR = "ERROR: Cannot Connect to Server";

    /// <summary>
    /// Each base address ends in a slash and each entry script has none, so joining them gives one
    /// path with no doubled or missing separator. HttpConnection pairs the live base with
    /// SERVER_URL_INDEX and the test base with SERVER_TEST_URL_INDEX, chosen by
    /// ServerManager.instance.connectToTestServer.
    /// </summary>
    public const string SERVER_BASE_URL = "http://api.videoapp.example/com/";
        public const string SERVER_TEST_BASE_URL = "http://test.videoapp.example/nwof/";
		/// <summary>
		/// Ends in a question mark so parameters can follow it directly.
		/// </summary>
		public const string SERVER_URL_TOKEN = "token.php?";
        public const string SERVER_URL_INDEX = "index_nontondb.php";
        public const string SERVER_TEST_URL_INDEX = "index_nwof.php";



        //misc Variable
        public const string VARIABLE_EMPTY_STRING = "";
        /// <summary>
        /// Separates parameters. Each VARIABLE_PARAM_ value ends in an equals sign, so a pair is
        /// the name and value side by side: VARIABLE_PARAM_USERID with 42 gives u_id=42, and a
        /// second pair follows after this ampersand.
        /// </summary>
        public const string VARIABLE_AMPERSEN_STRING = "&";
        public const string VARIABLE_PARAM_TOKEN = "tokenkey=";
        public const string VARIABLE_PARAM_FBID = "fbid=";
        public const string VARIABLE_PARAM_USERID = "u_id=";

        //SEND PARAM Variable
        public const string VARIABLE_REQUEST_GET_BANNER_LIST = "cl_get_banner_list";
        public const string VARIABLE_REQUEST_GET_INITIAL_DATA = "cl_get_initial_data";
        public const string VARIABLE_REQUEST_GET_QUESTION_DATA = "cl_get_question_data";
        public const string VARIABLE_REQUEST_GET_PERSONAL_QUESTION_DATA = "cl_get_personal_question_data";
        public const string VARIABLE_REQUEST_GET_QUESTION_DETAILS = "cl_get_question_details";
        public const string VARIABLE_REQUEST_GET_QUESTION_ANSWERS = "cl_get_question_answers";
        public const string VARIABLE_REQUEST_ADD_NEW_ANSWER = "cl_add_new_answer";
        public const string VARIABLE_REQUEST_ADD_NEW_ANSWER_TEXT = "cl_add_new_answer_text";
        public const string VARIABLE_REQUEST_ADD_NEW_QUESTION = "cl_add_new_question";
        public const string VARIABLE_REQUEST_LIKE_ANSWER = "cl_like_answer";
        public const string VARIABLE_REQUEST_DISLIKE_ANSWER = "cl_dislike_answer";
        public const string VARIABLE_REQUEST_GET_PROFILE_DATA = "cl_get_profile_data";
        public const string VARIABLE_REQUEST_GET_ACCOUNT_DATA = "cl_get_account_data";
        public const string VARIABLE_REQUEST_GET_FRIEND_DATA = "cl_get_friend_data";
        public const string VARIABLE_REQUEST_ADD_FRIEND = "cl_add_friend";
        public const string VARIABLE_REQUEST_EXCHANGE_COINS = "cl_exchange_coins";
        public const string VARIABLE_REQUEST_REDEEM_PULSA = "cl_redeem_coins";
        public const string VARIABLE_REQUEST_REDEEM_FREEBIES = "cl_redeem_freebies";
        public const string VARIABLE_REQUEST_UPDATE_PHONE = "cl_update_phone";
        public const string VARIABLE_REQUEST_SHARE_REFFERAL_CODE = "cl_share_ref_code";
        public const string VARIABLE_REQUEST_SHARE_QUESTION = "cl_share_question";
        public const string VARIABLE_REQUEST_LIKE_QUESTION = "cl_like_question";
        public const string VARIABLE_REQUEST_GET_ACHIEVEMENTS = "cl_get_achievements";
        public const string VARIABLE_REQUEST_GET_TYPE_DATA = "cl_get_type_data";
        public const string VARIABLE_REQUEST_GET_LEVEL_DATA = "cl_get_level_data";
        public const string VARIABLE_REQUEST_GET_FULL_LEVEL_DATA = "cl_get_full_level_data";
        public const string VARIABLE_REQUEST_GET_SPECIAL_LEVEL_DATA = "cl_get_special_level_data";
        public const string VARIABLE_REQUEST_GET_VIDEO_DETAILS = "cl_get_video_details";
        public const string VARIABLE_REQUEST_GET_RELATED_VIDEOS = "cl_get_related_videos";
        public const string VARIABLE_REQUEST_USER_CREATE = "cl_user_create";
        public const string VARIABLE_REQUEST_ADD_ANSWER = "cl_user_add_answer";
        public const string VARIABLE_REQUEST_ANSWER_SPECIAL = "cl_user_answer_special";
        public const string VARIABLE_REQUEST_USER_EDIT = "cl_user_edit";
        public const string VARIABLE_REQUEST_ADD_POINTS = "cl_user_add_points";
        public const string VARIABLE_REQUEST_GET_USER_REDEEM = "cl_user_redeem";
        public const string VARIABLE_REQUEST_GET_REDEEMERS = "cl_get_redeemers";
        public const string VARIABLE_REQUEST_ADD_SUBSCRIPTION = "cl_user_add_subscription";
        public const string VARIABLE_REQUEST_PAY_VIDEO = "cl_user_pay_video";

        #region NONTON
        /// <summary>
        /// Unlike the names above, these carry no cl_ prefix.
        /// </summary>
        public const string VARIABLE_REQUEST_GET_CHANNEL_LIST = "get_channel_list";
        public const string VARIABLE_REQUEST_GET_CHANNEL_SHOW_LIST = "get_episode_by_channel";
        public const string VARIABLE_REQUEST_GET_SHOW_DETAIL = "get_episode_detail"; 
        public const string VARIABLE_REQUEST_GET_SHOW_NOW = "get_show_now"; 
        public const string VARIABLE_REQUEST_GET_SHOW_NEXT = "get_show_next"; 
        public const string VARIABLE_REQUEST_GET_NEWS_LIST = "get_news_list"; 
        public const string VARIABLE_REQUEST_GET_NEWS_DETAIL = "get_news_detail"; 
        public const string VARIABLE_REQUEST_GET_FEATURED_MOVIES = "get_featured_movie"; 
        public const string VARIABLE_REQUEST_GET_MOVIE_LIST = "get_list_movie"; 
        public const string VARIABLE_REQUEST_GET_MOVIE_DETAIL = "get_detail_movie"; 
        #endregion
    }
}
