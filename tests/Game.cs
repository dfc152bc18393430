// Shared start for every test: an empty data folder, a fresh engine, the scripts' statics as at
// launch, and the host's output captured.
using System;
using System.IO;
using System.Text;
using Example;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class Game : IDisposable
    {
        protected readonly StringBuilder output = new StringBuilder();
        readonly string dir;

        public Game()
        {
            dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Host.Setup(dir);
            Engine.Reset();
            Engine.Output = s => output.AppendLine(s);
            TitleMgr.first = true;
            NameInputMgr.taboo_name.Clear();
            Gauge.old_gauge = -1;
            Gauge.chara_data = new CharacterData();
            HeartNum.item_data = new ItemData();
            HeartTime.salon_data = new SalonData();
            BookMgr.old_collection_character = 9;
            BookMgr.now_pos = new Vector2(360, -640);
            UnityEngine.Advertisements.Advertisement.Ready = true;
            UnityEngine.Advertisements.Advertisement.Result = UnityEngine.Advertisements.ShowResult.Finished;
        }

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        protected string Do(params string[] lines)
        {
            int start = output.Length;
            foreach (var l in lines) Host.Execute(l);
            return output.ToString(start, output.Length - start);
        }

        /// <summary>A first start: the save's defaults and the title's loading, as Title_B does them.</summary>
        protected void Boot()
        {
            DataManager.CheckStart();
            LoadThings.LoadResource();
            TitleMgr.first = false;
        }

        protected static string Pref(string key) => PlayerPrefs.GetString(key);
    }
}
