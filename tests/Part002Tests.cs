/*
 * Exercises the registry wrapper for a product area: a GUID-named subkey is opened with creation,
 * written, read and then deleted through a second wrapper opened at the area root. A wrapper with
 * no open key is expected to refuse every call. Reads of missing values on an open key still
 * succeed, giving an empty string or int.MinValue.
 */
using System;
using LANNOLOR.VeltaVik;
using Xunit;

namespace LANNOLOR.Tests
{
  public class Part002Tests
  {
    [Fact]
    public void WritesAndReadsProductAreaValues()
    {
      // The GUID keeps the test key unique; the key is removed at the end of the test.
      string subKey = "Test" + Guid.NewGuid().ToString("N");
      var reg = new LANNOLORRegistryEx(LANNOLORProductAreas.MIKE_ZERO, true);
      Assert.True(reg.Open(subKey, true));
      Assert.True(reg.Write("Name", "value"));
      Assert.True(reg.Write("Count", 42));

      Assert.True(reg.Read("Name", out string name));
      Assert.Equal("value", name);
      Assert.True(reg.Read("Count", out int count));
      Assert.Equal(42, count);

      // Values not set: the key is open, so true, with the documented "not set" answers.
      Assert.True(reg.Read("Missing", out string missingText));
      Assert.Equal(string.Empty, missingText);
      Assert.True(reg.Read("Missing", out int missingNumber));
      Assert.Equal(int.MinValue, missingNumber);

      // bCreate stores the default of a missing value.
      Assert.True(reg.Read("Created", out int created, 7, true));
      Assert.True(reg.Read("Created", out created));
      Assert.Equal(7, created);
      reg.Close();

      var root = new LANNOLORRegistryEx(LANNOLORProductAreas.MIKE_ZERO, true);
      Assert.True(root.Open());
      // Deleting from the root wrapper; the failed Open that follows shows the subkey is gone.
      Assert.True(root.DeleteKey(subKey, true));
      Assert.False(root.Open(subKey));
    }

    [Fact]
    public void NoOpenKeyRefusesEveryCall()
    {
      var reg = new LANNOLORRegistryEx(LANNOLORProductAreas.TOOLS, true);
      Assert.False(reg.Open("Absent" + Guid.NewGuid().ToString("N")));
      Assert.False(reg.Read("x", out string text));
      Assert.Equal(string.Empty, text);
      Assert.False(reg.Write("x", 1));
      Assert.False(reg.DeleteValue("x"));
      // On an absent key, the static ReadProfile gives false and 0, not the int.MinValue an open
      // key returns for a missing value.
      Assert.False(LANNOLORRegistryEx.ReadProfile(LANNOLORProductAreas.TOOLS, "Absent" + Guid.NewGuid().ToString("N"), "x", out int number));
      Assert.Equal(0, number);
    }
  }
}
