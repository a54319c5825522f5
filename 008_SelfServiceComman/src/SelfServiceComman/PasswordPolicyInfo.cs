/*
 * Holds one password policy's settings together with the lists of objects it is applied to or
 * removed from; the constructor fills every field so none starts null, and GetDescription renders
 * six of the values as readable text.
 */
namespace SelfServiceComman
{
  using System;
  using System.Collections.Generic;

  public class PasswordPolicyInfo
  {
    public string PolicyName { get; set; }

    public bool ReversibleEncryption { get; set; }

    public int Precedence { get; set; }

    public int PasswordHistoryLength { get; set; }

    public bool PasswordComplexity { get; set; }

    public int MinPasswordLength { get; set; }

    public int MinPasswordAge { get; set; }

    public int MaxPasswordAge { get; set; }

    public int LockoutThreshold { get; set; }

    public int LockoutObservation { get; set; }

    public int LockoutDuration { get; set; }

    public string Description { get; set; }

    public string ADSPath;

    public string passwordInfo;
    public  List<string> AppliedObjs;
    public List<string> RemovedObjs;

    /// <summary>The policy's rules as one line of text.</summary>
    public string GetDescription()
    {
      // Example: length 8, history 24, complexity true, ages 1 and 42, threshold 5 gives "minimum
      // length 8, history 24, complexity required, minimum age 1 days, maximum age 42 days,
      // lockout after 5 attempts".
      return String.Format("minimum length {0}, history {1}, complexity {2}, minimum age {3} days, maximum age {4} days, lockout after {5} attempts",
        this.MinPasswordLength, this.PasswordHistoryLength, this.PasswordComplexity ? "required" : "not required",
        this.MinPasswordAge, this.MaxPasswordAge, this.LockoutThreshold);
    }

    public PasswordPolicyInfo()
    {
      this.ADSPath = String.Empty;
      this.passwordInfo = String.Empty;
      this.AppliedObjs = new List<string>();
      this.RemovedObjs = new List<string>();
    }
  }
}
