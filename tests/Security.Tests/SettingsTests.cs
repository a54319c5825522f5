using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GeneralLib;
using SelfServiceComman;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    // The settings files the programs share, written and read back through the product's classes.
    public class SettingsTests
    {
        public SettingsTests()
        {
            // The installer's layout: the configuration folder and its default attribute mappings.
            Directory.CreateDirectory(Path.Combine(SSCommanVariables.GetConfigDirectory, SSCommanVariables.PropertyFilesDirName, SSCommanVariables.DefaultPropertyFilesDirName));
        }

        [Fact]
        public void ScopeSavedWithSaveSettingsLoadsBackWithItsPasswordDecrypted()
        {
            var scope = new ScopeManagement
            {
                DomainName = "gardalin.test", Scope = "DC=gardalin,DC=test", ScopeName = "Main",
                Username = "Administrator", Password = "Adm1n!pw",
                DomainControllers = new List<string> { "127.0.0.1:3890", "127.0.0.1:3891" }
            };
            var settings = new DomainSettings();
            settings.Scopes.Add(scope);

            Assert.True(SSCommonMethods.SaveSettings(settings.ConvertInstanceToString(), SSCommanVariables.DomainSettingsFileName));
            Assert.DoesNotContain("Adm1n!pw", File.ReadAllText(Path.Combine(SSCommanVariables.GetConfigDirectory, SSCommanVariables.DomainSettingsFileName)));

            ScopeManagement loaded = SSCommonMethods.GetScopeMgmt("dc=gardalin,dc=test");
            Assert.Equal("Adm1n!pw", loaded.Password);
            Assert.Equal(new[] { "127.0.0.1:3890", "127.0.0.1:3891" }, loaded.DomainControllers);
            Assert.Equal("gardalin.test", DomainSettings.Load().Scopes[0].DomainName);
        }

        [Fact]
        public void ServiceSettingAndDatabaseSettingsRoundTrip()
        {
            string path = Path.Combine(SSCommanVariables.GetExeDirectory, SSCommanVariables.ServiceSettingsXmlFileName);
            File.Delete(path);
            Assert.Null(ServiceSetting.Load(path));
            new ServiceSetting { TcpPort = 9123, Host = "localhost" }.Save(path);
            Assert.Equal(9123, ServiceSetting.Load(path).TcpPort);

            var db = new DBManagement { SqlInstance = @"HOST\SQLEXPRESS", DatabaseName = "GardaLinPM", Edition = "FILE", Status = true };
            Assert.True(SSCommonMethods.SaveSettings(db.GetXmlStringFromInstance(), SSCommanVariables.DatabaseSettingsFileName));
            DBManagement back = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            Assert.Equal(@"HOST\SQLEXPRESS", back.SqlInstance);
            Assert.Equal("FILE", back.Edition);
            Assert.True(back.Status);
        }

        [Fact]
        public void AccountManagementIsReadBackUnderTheNamesItWasWritten()
        {
            var am = new AccountManagement();
            am.ssRegObj.noofUserQuestn = 3;
            am.ssRegObj.minAnsLength = 4;
            am.ssRegObj.Questionlist.Add("First school?");
            am.ssVerificationObj.noofInvAttempt = 5;
            am.ssVerificationObj.chkEmail = true;
            am.hdMgrObj.ShowFinLogOnName = true;
            am.ulogonSettings.ldabAttr = "mail";

            SSCommonMethods.DoCopyDefaultSettingsToDomainFolder("dc=am,dc=test", out string message);
            Assert.True(am.Save("dc=am,dc=test", out message), message);
            AccountManagement back = AccountManagement.Load("dc=am,dc=test");

            Assert.Equal(3, back.ssRegObj.noofUserQuestn);
            Assert.Equal(4, back.ssRegObj.minAnsLength);
            Assert.Equal(new[] { "First school?" }, back.ssRegObj.Questionlist);
            Assert.Equal(5, back.ssVerificationObj.noofInvAttempt);
            Assert.True(back.ssVerificationObj.chkEmail);
            Assert.True(back.hdMgrObj.ShowFinLogOnName);
            Assert.Equal("mail", back.ulogonSettings.ldabAttr);
        }

        [Fact]
        public void DisplaySettingsWithTitlesAndLogosAreReadBack()
        {
            var display = new DisplaySettings();
            display.titles[AuthorizationType.User] = "Self Service";
            display.images[AuthorizationType.User] = "user.png";
            DisplaySettings back = DisplaySettings.GetSettingsFromXMLString(display.GetXmlStringFromSettings());
            Assert.Equal("Self Service", back.titles[AuthorizationType.User]);
            Assert.Equal("user.png", back.images[AuthorizationType.User]);
        }

        [Fact]
        public void LanguageTableTakesEachLanguagesValueOfTheDefaultsKey()
        {
            var english = new LanguageSettings { Language = "en-GB", KeysValues = { new LKeysValues { Key = "A", Value = "Apple" }, new LKeysValues { Key = "B", Value = "Bread" } } };
            var defaults = new LanguageSettings { Language = "en-GB", KeysValues = { new LKeysValues { Key = "B", Value = "Bread" } } };
            DataTable table = LanguageSettings.GetLanguageData(new List<LanguageSettings> { english }, LanguageSettings.GetXMlFromListInstance(new List<LanguageSettings> { defaults }));
            Assert.Equal(new object[] { "B", "Bread", "Bread" }, table.Rows.Cast<DataRow>().Single().ItemArray.Take(3));
        }
    }
}
