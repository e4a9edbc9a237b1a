/*
 * Posts form requests with Unity's WWW class for callers to poll. getRequest wraps an action name
 * and encrypted data in a JSON string and posts it with any extra fields to the live or test
 * endpoint; getRequest2 posts an empty form to a given URL. Both replace www and start
 * WaitForCallBack, which sets isFinished when the download ends.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Communication
{
    public class HttpConnection : MonoBehaviour
    {

        public WWW www;

        /// <summary>
        /// Cleared by each call and set only by WaitForCallBack, so a call that starts no request
        /// leaves it false.
        /// </summary>
        public bool isFinished;
        WWWForm postdata;

        public void getRequest(string actionType, string encryptedData, List<string> extraFieldData, ref string errMsg)
        {
            Debug.Log("request : " + actionType);
            isFinished = false;

            // An empty action sets errMsg and sends nothing; empty encryptedData also sends
            // nothing but leaves errMsg as it was.
            if (string.IsNullOrEmpty(actionType))
            {
                errMsg = ConstCommunication.VARIABLE_ERROR_INVALID_REQUEST_TYPE_PARAM;
            }
            else
            {
                try
                {

                    if (!string.IsNullOrEmpty(encryptedData))
                    {
                        WWWForm form = new WWWForm();
                        // Built by plain concatenation, so action a with data xyz gives
                        // {"event":"a","data":"xyz"}; neither value may contain a quote or
                        // backslash if the result is to stay valid JSON.
                        String dataToSend = "{\"event\":\"" +
                        actionType + "\",\"data\":\"" + encryptedData + "\"}";
                        Debug.Log("datatosend : " + dataToSend);
                        form.AddField("data", dataToSend);
                        form.AddField("api_key", "YOUR_API_KEY");
                        form.AddField("action", actionType);

                        if (extraFieldData != null)
                        {
                            // Read as name, value pairs; with an odd count the last i + 1 is out
                            // of range, and the exception is caught with its message going to
                            // errMsg.
                            for (int i = 0; i < extraFieldData.Count; i += 2)
                            {
                                form.AddField(extraFieldData[i], extraFieldData[i + 1]);
                            }
                        }
                        if(ServerManager.instance.connectToTestServer)
                        {
                            www = new WWW(ConstCommunication.SERVER_TEST_BASE_URL + ConstCommunication.SERVER_TEST_URL_INDEX, form);
                        }
                        else
                        {
                            www = new WWW(ConstCommunication.SERVER_BASE_URL + ConstCommunication.SERVER_URL_INDEX, form);
                        }
                        // The coroutine runs on this component, so its GameObject must stay active
                        // until the reply arrives.
                        StartCoroutine(WaitForCallBack());

                    }
                }
                catch (Exception e)
                {
                    print("Exception : " + e.Message);
                    errMsg = e.Message;
                }

            }
        }

        public void getRequest2(string url)
        {
            isFinished = false;

            try
            {

                if (!string.IsNullOrEmpty(url))
                {
                    Debug.Log("url : " + url);
                    WWWForm form = new WWWForm();

                    www = new WWW(url, form);
                    StartCoroutine(WaitForCallBack());

                }
            }
            catch (Exception e)
            {
                print("Exception : " + e.Message);
            }
        }
        public void blah()
        {
            {

                try
                {
                    WWWForm form = new WWWForm();

                    if (true)
                    {
                        www = new WWW("http://www.google.com");
                    }
                    StartCoroutine(WaitForCallBack());
                }
                catch (Exception e)
                {
                    print("Exception : " + e.Message);
                }

            }
        }

        public bool isFinish()
        {
            return isFinished;
        }

        public string getHttpContent()
        {
            // Returns the body only for a finished, error-free download, otherwise an empty string
            // after logging any error; www must already be set by an earlier request.
            if (www.error == null && www.isDone)
            {
                return www.text;
            }
            else if (www.error != null)
            {
                Debug.Log("ERROR: " + www.error);
            }
            return string.Empty;
        }
        public IEnumerator WaitForCallBack()
        {
            yield return www;
            // Show results as text
            Debug.Log("www.text : " + www.text);
            isFinished = true;
        }
    }
}
