/*
 * Polls a WWW request assigned from outside: isFinish stays false until www is set and done, and
 * getTokenKey then returns its response text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Communication
{
    public class TokenKeyCommunication : MonoBehaviour
    {

        public WWW www;
        public bool isFinish()
        {
            if (www != null)
                return www.isDone;

            return false;
        }

        public string getTokenKey()
        {
            return www.text;
        }

        public IEnumerator WaitForCallBack()
        {
            yield return www;
        }
    }
}
