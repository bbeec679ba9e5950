/*
 * Logs with timestamps how Unity interleaves coroutines. Start launches Run and then waits on
 * BigFunction, which sets isComplete after five seconds. Run logs each frame until it sees the
 * flag, while Update also logs every frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security.Cryptography;

using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class Test : MonoBehaviour
{ 

	// Use this for initialization
	
    bool isComplete;
	IEnumerator Start ()
	{
        Debug.LogError("Start " + Time.time);

        StartCoroutine(Run());
        // Yielding the IEnumerator directly runs BigFunction as a nested coroutine. As a result,
        // "Start End" is logged only after its five-second wait.
        yield return BigFunction();
        Debug.LogError("Start End " + Time.time);
	}
    IEnumerator BigFunction()
    {
        Debug.LogError("Start Big Function ! " + Time.time);
        yield return new WaitForSeconds(5);
        isComplete = true;
    }
	// Update is called once per frame
    void Update()
    {
        Debug.LogError("Update " + Time.time);
    }
    IEnumerator Run()
    {
        Debug.LogError("Run ! " + Time.time);
        while (!isComplete)
        {
            Debug.LogError("not yet " + Time.time);
            // WaitForEndOfFrame resumes once per frame, so the loop checks isComplete every frame.
            yield return new WaitForEndOfFrame();
        }
        Debug.LogError("---------------isComplete " + Time.time);
    }
}
