namespace Com.Google.Android.Gms.Common.Api {
  /// <summary>Provides access to potentially async request results.</summary>
  public interface Result {
    /// <summary>Gets the status of the operation that provided this result.</summary>
    Status getStatus();
  }

  /// <summary>Listener for when an async request completes.</summary>
  /// <typeparam name="R">The result type.</typeparam>
  public interface ResultCallback<R> where R : Result {
    ///<summary>Called when the async request completes.</summary>
    ///<param name="result">The result to deliver.</param>
    void onResult(R result);
  }
}
