/*
 * Runs a three-slot save and load menu and holds Json.NET sample models, samples and a Vector2
 * converter. DisplayMenu titles the menu from currentAction and fills slots from GameManager save
 * data. OnSaveSelect then loads or saves by slot number. Deleting is a two-step exchange:
 * OnClickDelete stores selectedSlot and opens the dialogue, then ConfirmDelete or CancelDelete
 * closes it. The populated flags tie it together, as RefreshInterface keeps pictures and empty
 * labels in step with them. The samples round-trip one model through JSON text and through BSON
 * bytes.
 */
using DestroyIt;
using RenleRa.Json.Examples;
using JsonDotNet.Extras.CustomConverters;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.RenleRa.JsonDotNetUnity.TestCases.TestModels;
using UnityEngine;
using UnityEngine.UI;

public class LoadSaveGUI : ToggleableGUIMenu {
    /// <summary>
    /// Read by both DisplayMenu and OnSaveSelect, so it must be set before the menu opens, or the
    /// title and the click action will not match.
    /// </summary>
    public LoadSave.Action currentAction { get; set; }

    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text[] emptyText;
    [SerializeField]
    private Text[] curLocText;
    [SerializeField]
    private Text[] hoursPlayedText;
    [SerializeField]
    private Image[] levelPicture;
    [SerializeField]
    private GameObject confirmDialogue;
    [SerializeField]
    private Text popUpMessage;
    [SerializeField]
    private RectTransform tweenTarget,
        saveLoadPanel;

    /// <summary>
    /// Set while the confirm dialogue is open, so a second delete click cannot change selectedSlot
    /// underneath it.
    /// </summary>
    private bool confirmDialogueIsShowing;
    /// <summary>
    /// The length of 3 sets how many slots are read from GameManager and how many emptyText entries
    /// RefreshInterface touches, so the UI arrays need at least three entries each.
    /// </summary>
    private bool[] populated = new bool[3];
    /// <summary>
    /// A value of -1 means no slot is waiting for delete confirmation, and ConfirmDelete does
    /// nothing then.
    /// </summary>
    int selectedSlot = -1;

    protected override void DisplayMenu() {
        gameObject.SetActive(true);
        switch (currentAction) {
            case LoadSave.Action.LOAD:
                titleText.text = "Load Game";
                break;
            case LoadSave.Action.SAVE:
                titleText.text = "Save Game";
                break;
        }
        PopulateSavedSlots();
    }

    // The game keeps no picture and no hours played, so only the level's name is shown.
    void PopulateSavedSlots() {
        for (int i = 0; i < populated.Length; i++) {
            // A null result leaves that slot's UI unchanged. For example, slot 1 with no data
            // keeps whatever text it last showed.
            SaveData saveData = GameManager.Inst().GetSaveData(i);
            if (saveData != null) {
                // Passing a null image makes RefreshInterface disable that slot's picture.
                PopulateSlot((LoadSave.SaveSlot)i, null, saveData.currentLevel.ToString(), string.Empty);
            }
        }
    }

    protected override void HideMenu() {
        gameObject.SetActive(false);
    }

    public override void Init(GameSettings gameSettings) {
    }

    public override void SetActiveMobileImplementation(bool isActive) {
    }

    /// <summary>
    /// The slot's enum value, cast to int, indexes all four UI arrays and populated, so the enum
    /// values must stay within their bounds.
    /// </summary>
    public void PopulateSlot(LoadSave.SaveSlot slot, Sprite image, string currentLocation, string hoursPlayed) {
        emptyText[(int)slot].enabled = false;
        levelPicture[(int)slot].sprite = image;
        curLocText[(int)slot].text = currentLocation;
        hoursPlayedText[(int)slot].text = hoursPlayed;
        populated[(int)slot] = true;
        // This shows the slot's container, which is the picture's parent, and ConfirmDelete hides
        // it again.
        levelPicture[(int)slot].transform.parent.gameObject.SetActive(true);
        RefreshInterface();
    }

    void RefreshInterface() {
        // A picture is enabled only when it has a sprite, and missing entries are skipped instead
        // of throwing.
        for (int i = 0; i < levelPicture.Length; i++) {
            if (levelPicture[i] == null) {
                continue;
            }
            if (levelPicture[i].sprite == null) {
                levelPicture[i].enabled = false;
            }
            else {
                levelPicture[i].enabled = true;
            }
        }
        for (int i = 0; i < populated.Length; i++) {
            // Empty labels simply mirror populated, so any change to a slot must update populated
            // before this runs.
            emptyText[i].enabled = !populated[i];
        }
    }

    public void OnSaveSelect(int slot) {
        switch (currentAction) {
            case LoadSave.Action.LOAD:
                GameManager.Inst().Load(slot);
                break;
            case LoadSave.Action.SAVE:
                GameManager.Inst().Save(slot);
                // Re-reading all slots shows the level just saved in the chosen slot.
                PopulateSavedSlots();
                break;
        }
    }

    public void OnClickDelete(int slot) {
        // Empty slots cannot be deleted, and clicks while the dialogue is open are ignored.
        if (!populated[slot] || confirmDialogueIsShowing) { return; }
        confirmDialogueIsShowing = true;
        confirmDialogue.gameObject.SetActive(true);
        selectedSlot = slot;
    }

    public void ConfirmDelete() {
        if (selectedSlot == -1) { return; }
        // The key is the prefix plus the slot number, so slot 2 uses "/THSSaveFile2".
        // PlayerPrefs.Save writes the removal out at once.
        PlayerPrefs.DeleteKey("/THSSaveFile" + selectedSlot);
        PlayerPrefs.Save();
        // Restores the slot to the empty state, reversing each step of PopulateSlot.
        emptyText[selectedSlot].enabled = true;
        levelPicture[selectedSlot].sprite = null;
        curLocText[selectedSlot].text = string.Empty;
        hoursPlayedText[selectedSlot].text = string.Empty;
        populated[selectedSlot] = false;
        levelPicture[selectedSlot].transform.parent.gameObject.SetActive(false);
        confirmDialogue.gameObject.SetActive(false);
        confirmDialogueIsShowing = false;
        RefreshInterface();
        // Cleared last, because every line above indexes by it.
        selectedSlot = -1;
    }

    public void CancelDelete() {
        confirmDialogue.gameObject.SetActive(false);
        selectedSlot = -1;
        confirmDialogueIsShowing = false;
    }
}

public class SampleObject {
    public string StringProperty { get; set; }
    public float FloatProperty { get; set; }
    public Guid GuidProperty { get; set; }
    public Vector3 VectorProperty { get; set; }
}

/// <summary>
/// The constructor fills fixed values, and the private setters keep other code from changing them
/// afterwards.
/// </summary>
public class Obdenix {
    public Obdenix() {
        this.Name = "Jane Sample";
        this.Age = 34;
        this.Url = "http://www.author-site.example";
    }

    public string Name {
        get;
        private set;
    }

    public int Age {
        get;
        private set;
    }

    public string Url {
        get;
        private set;
    }
}

namespace Assets.RenleRa.JsonDotNetUnity.TestCases.TestModels {
    public class SimpleClassObject {
        public SimpleClassObject() {
        }

        public String TextValue { get; set; }
        public int NumberValue { get; set; }
        public Vector3 VectorValue { get; set; }
    }
}

namespace JsonDotNet.Extras.CustomConverters {
    /// <summary>
    /// Only writes Vector2 values. CanRead returns false, so reading falls back to the serializer's
    /// default handling.
    /// </summary>
    public class Vector2Converter : JsonConverter {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            // A fresh serializer carries no converters, so FromObject does not call this converter
            // again. The outer serializer's settings are not applied here.
            var token = Newtonsoft.Json.Linq.JToken.FromObject(value, new JsonSerializer { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });

            // Values that do not serialize as objects are written unchanged.
            if (token.Type != Newtonsoft.Json.Linq.JTokenType.Object) {
                token.WriteTo(writer);
            }
            else {
                var obj = (Newtonsoft.Json.Linq.JObject)token;
                // Collects the names of the x and y properties that are present. For example,
                // {"x":1,"y":2} gains "Keys":["x","y"] placed before its other properties.
                var keys = obj.Properties()
                    .Where(p => p.Name == "x" || p.Name == "y")
                    .Select(p => p.Name)
                    .ToList();

                obj.AddFirst(new Newtonsoft.Json.Linq.JProperty("Keys", new Newtonsoft.Json.Linq.JArray(keys)));

                obj.WriteTo(writer);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
        }

        public override bool CanRead {
            get { return false; }
        }

        public override bool CanConvert(Type objectType) {
            return objectType == typeof(UnityEngine.Vector2);
        }
    }
}

namespace RenleRa.Json.Examples {
    public class JNSimpleObjectSample {
        public JNSimpleObjectSample() {
        }

        public void Sample() {
            var model = new JNSimpleObjectModel() {
                IntValue = 5,
                FloatValue = 4.98f,
                StringValue = "Simple Object",
                IntList = new List<int>() { 4, 7, 25, 34 },
                ObjectType = JNObjectType.BaseClass
            };

            // The round trip should keep all four list items, so the log prints 4.
            var json = JsonConvert.SerializeObject(model);

            var deserializedModel = JsonConvert.DeserializeObject<JNSimpleObjectModel>(json);

            Debug.Log(deserializedModel.IntList.Count);
        }
    }

    public class JNBsonSample {
        public JNBsonSample() {
        }

        public void Sample() {
            var model = new JNSimpleObjectModel() {
                IntValue = 5,
                FloatValue = 4.98f,
                StringValue = "Simple Object",
                IntList = new List<int>() { 4, 7, 25, 34 },
                ObjectType = JNObjectType.BaseClass
            };

            // Declared outside both using blocks, so the read stream can be built from the same
            // bytes.
            var data = new byte[0];

            using (var stream = new MemoryStream()) {
                using (var writer = new Newtonsoft.Json.Bson.BsonWriter(stream)) {
                    var serializer = new JsonSerializer();
                    serializer.Serialize(writer, model);
                }

                // Runs after the writer's using block has ended. MemoryStream.ToArray still
                // returns the bytes even if the stream was closed.
                data = stream.ToArray();

                // Base64 turns the binary BSON into text that can be logged.
                var someJson = System.Convert.ToBase64String(data);

                Debug.Log(someJson);
            }

            JNSimpleObjectModel deserializedModel;
            using (var stream = new MemoryStream(data)) {
                using (var reader = new Newtonsoft.Json.Bson.BsonReader(stream)) {
                    var serializer = new JsonSerializer();
                    deserializedModel = serializer.Deserialize<JNSimpleObjectModel>(reader);
                }
            }

            // The model is logged only when deserializing returned an object.
            if (deserializedModel != null) {
                Debug.Log(deserializedModel.StringValue);
            }
        }
    }

    public class JNSimpleObjectModel {
        public JNSimpleObjectModel() {
        }

        public int IntValue { get; set; }
        public float FloatValue { get; set; }
        public string StringValue { get; set; }
        public List<int> IntList { get; set; }
        public JNObjectType ObjectType { get; set; }
    }

    /// <summary>
    /// Extends JNSimpleObjectModel with one extra string.
    /// </summary>
    public class JNSubClassModel : JNSimpleObjectModel {
        public JNSubClassModel() {
        }

        public string SubClassStringValue { get; set; }
    }
}

namespace Assets.RenleRa.JsonDotNetUnity.TestCases.TestModels {
    public class SampleBase {
        public SampleBase() {
        }

        public String TextValue { get; set; }
        public int NumberValue { get; set; }
        public Vector3 VectorValue { get; set; }
    }

    /// <summary>
    /// Json.NET writes the int keys of ObjectDictionary as JSON property-name strings.
    /// </summary>
    public class SampleChild : SampleBase {
        public SampleChild() {
        }

        public List<SimpleClassObject> ObjectList { get; set; }
        public Dictionary<int, SimpleClassObject> ObjectDictionary { get; set; }
    }
}
