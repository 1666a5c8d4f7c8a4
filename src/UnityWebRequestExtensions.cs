/*
 * Wraps sending a web request in a Task. The Task completes with the request on success and
 * otherwise faults with an exception carrying the request's error text.
 */
using System;
using System.Threading.Tasks;
using UnityEngine.Networking;

public static class UnityWebRequestExtensions
{
    public static Task<UnityWebRequest> SendWebRequestAsync(this UnityWebRequest request)
    {
        var tcs = new TaskCompletionSource<UnityWebRequest>();
        
        request.SendWebRequest().completed += operation =>
        {
            if (request.result == UnityWebRequest.Result.Success)
            {
                tcs.SetResult(request);
            }
            else
            {
                // Any non-success result, including HTTP errors, faults the task.
                tcs.SetException(new UnityWebRequestException(request));
            }
        };

        return tcs.Task;
    }
}

public class UnityWebRequestException : Exception
{
    public UnityWebRequestException(UnityWebRequest request)
        : base(request.error)
    {
    }
}
