/*
 * Applies server-sent JSON patches to models held by the model manager, using reflection. ReadJson
 * loads an object whose property names are model names and whose values are arrays of update
 * objects. For each one, Update fetches that model, applies the first update whose id matches the
 * model's Id property, and hands the model back to the manager with Set. UpdateModel walks the
 * JSON keys, finds each target property by its JsonProperty name, and chooses between merging a
 * dictionary, replacing an array, patching a nested object or converting a scalar. An exception
 * while handling one model is logged, and the remaining models are still processed.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace BridaFen.Supernova.Client
{
    /// <summary>
    /// A converter that only reads. Deserializing into UpdateHandler applies the patches as a side
    /// effect, and the converter itself is the result.
    /// </summary>
    public class UpdateHandler : JsonConverter
    {
        public override bool CanConvert (System.Type type)
        {
            return type == typeof (UpdateHandler);
        }
        
        
        public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject allUpdates = JObject.Load (reader);
            
            IEnumerable<JProperty> properties = allUpdates.Properties ();
            
            foreach (JProperty property in properties) {
                // Each model gets its own try block, so a bad entry is logged through Unity and
                // the loop moves on to the next model.
                try {
                    // The cast yields null when the value is not a JSON array, and Update reports
                    // that as a format warning.
                    Update (property.Name, property.Value as JArray);
                }
                catch (Exception e) {
                    UnityEngine.Debug.LogException (e);
                }
            }
            
            return this;
        }

        public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException ();
        }
        
        /// <summary>
        /// Looks up the model by name and scans its update list. A non-object element in the list
        /// aborts this model's update, even if a matching entry appears later.
        /// </summary>
        private void Update (string modelName, JArray updates)
        {
            if (updates == null) {
                Trace.TraceWarning ("[JSON PATCH] UpdateHandler can't update " + modelName + " because the response is not in the expected format.");
                return;
            }

            Trace.TraceInformation ("[JSON PATCH] UPDATING " + modelName);

            System.Type type;
            // Get also returns the model's registered type through the out parameter, and the same
            // type is passed back to Set after patching.
            object model = Common.SuperNovaModelManager.Instance.Get (modelName, out type);
            if (model != null) {
                for (int i = 0; i < updates.Count; i++) {
                    JObject updateDictionary = updates [i] as JObject;
                    if (updateDictionary == null ) {
                        Trace.TraceWarning ("[JSON PATCH] UpdateHandler can't update " + modelName + " because the response is not in the expected format.");
                        return;
                    }
                    // Because of the break below, only the first update with a matching id is
                    // applied, and any later matches are ignored.
                    if (IsMatchingId (model, updateDictionary)) {
                        UpdateModel(model, updateDictionary);
                        Common.SuperNovaModelManager.Instance.Set (model, type);
                        break;
                    }
                }
            } else {
                Trace.TraceWarning ("[JSON PATCH] UpdateHandler can't find model " + modelName);
            }
        }

        /// <summary>
        /// Finds a public instance property named Id that has a JsonProperty name and compares its
        /// value with that key in the update. An Id property without a name is skipped and the
        /// search continues. The comparison is between string forms, so an int Id of 42 matches a
        /// JSON 42 because both become "42".
        /// </summary>
        private bool IsMatchingId (object model, JObject updateDictionary)
        {
            PropertyInfo[] properties = model.GetType ().GetProperties (BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo pi in properties) {
                //We should only take the first instance element regardless if Id is overridden or not
                if (pi.Name == "Id") {
                    JsonPropertyAttribute attribute = pi
                        .GetCustomAttribute<JsonPropertyAttribute> ();
                    if (attribute != null && attribute.PropertyName != null) {
                        string jsonName = attribute.PropertyName;

                        // The JObject indexer returns null for an absent key, so an update without
                        // the id never matches.
                        if (updateDictionary [jsonName] == null) {
                            Trace.TraceWarning ("[JSON PATCH] UpdateHandler: server update did not include model id");
                            return false;
                        }
                        // verify that the id is the same
                        string updateId = updateDictionary [jsonName].ToString ();
                        string modelId = pi.GetValue (model, null).ToString ();

                        return modelId == updateId;
                    }
                }
            }

            Trace.TraceWarning ("[JSON PATCH] UpdateHandler: client object does not have an Id property");
            return false;
        }

        /// <summary>
        /// Applies the keys in JSON order. A key that matches no JsonProperty-named property is
        /// skipped silently. This method is also the recursion entry for nested objects, array
        /// elements and dictionary values.
        /// </summary>
        public static void UpdateModel(object model, JObject updates)
        {
            foreach (KeyValuePair<string, JToken> kvp in updates)
            {
                UpdateModel(model, kvp.Key, kvp.Value);
            }

        }

        /// <summary>
        /// The order of the checks matters: dictionaries first, then arrays, then scalars. Json.NET
        /// reads JSON integers as Int64 and decimals as Double. So a JSON 3 for an int property
        /// falls through to the Int64 branch, for an enum it goes through Enum.ToObject, and a JSON
        /// 1.5 for a float property is narrowed by the Double branch.
        /// </summary>
        private static void UpdateModel (object model, string propertyName, JToken propertyValue)
        {
            Trace.TraceInformation ("[JSON PATCH] Updating " + model.GetType () + "." + propertyName + " to " + propertyValue);
            // look up the system property by JSON name
            PropertyInfo pi = GetProperty (model, propertyName);
            if (pi == null) {
                return;
            }

            if (typeof(IDictionary).IsAssignableFrom (pi.PropertyType)) {
                // After the merge, the setter is called with the same instance, so any logic in
                // the setter runs after the change.
                UpdateDictionary (model, pi, propertyName, propertyValue);
                // hack to force the serializer to update
                pi.SetValue (model, pi.GetValue (model, null), null);
            } else
            if (typeof(Array).IsAssignableFrom(pi.PropertyType)) {
                // The array is replaced wholesale with a new one the length of the JSON array, and
                // the old elements are discarded. For example, [1,2] into an int[] gives a new
                // int[2].
                JArray updateArray = propertyValue as JArray;
                // create a new array of the right type
                Array array = Activator.CreateInstance (pi.PropertyType, updateArray.Count) as Array;
                System.Type elemType = array.GetType ().GetElementType ();
                for (int i = 0; i < updateArray.Count; i++) {
                    JToken updateValue = updateArray [i];
                    JObject updateObject = updateValue as JObject;
                    JValue updatePrimitive = updateValue as JValue;
                    object value;
                    if (updatePrimitive != null) {
                        // Primitive elements are converted to the element type, for example Int64
                        // 1 to Int32 1.
                        value = Convert.ChangeType(updatePrimitive.Value, elemType);
                    } else if (updateObject != null) {
                        // Object elements are built with the element type's parameterless
                        // constructor and then filled by the recursive patch.
                        value = Activator.CreateInstance(elemType);
                        UpdateModel(value, updateObject);
                    } else {
                        // Nested arrays and other tokens throw here, and the exception ends up
                        // logged by the loop in ReadJson.
                        throw new System.InvalidProgramException("can't update array element type " + elemType + " to " + updateValue.GetType());
                    }
                    Trace.TraceInformation("[JSON PATCH] Setting array value to " + value);
                    array.SetValue(value, i);
                }
                pi.SetValue(model, array, null);
            } else {
                JValue updateValue = propertyValue as JValue;
                if (updateValue != null && updateValue.Value == null) {
                    // A JSON null clears the property; a value type gets its default.
                    Trace.TraceInformation ("[JSON PATCH] Setting " + pi.PropertyType + " to null");
                    pi.SetValue (model, null, null);
                } else if (updateValue != null && pi.PropertyType == updateValue.Value.GetType ()) {
                    Trace.TraceInformation("[JSON PATCH] Setting " + pi.PropertyType + " to " + updateValue.Value.GetType ());
                    pi.SetValue (model, updateValue.Value, null);
                } else if (updateValue != null && updateValue.Value.GetType () == typeof (Double)) {
                    Single convertedValue = (Single)(Double) updateValue.Value;
                    Trace.TraceInformation ("[JSON PATCH] Setting " + pi.PropertyType + " to " + convertedValue.GetType ());
                    pi.SetValue (model, convertedValue, null);
                } else if (propertyValue.GetType () == typeof(JObject)) {
                    object subModel = pi.GetValue (model, null);
                    // if the model doesn't exist yet, instantiate it
                    if (subModel == null) {
                        subModel = Activator.CreateInstance (pi.PropertyType);
                        pi.SetValue (model, subModel, null);
                    }
                    UpdateModel (subModel, propertyValue as JObject);
                } else if (pi.PropertyType.IsEnum) {
                    Trace.TraceInformation ("[JSON PATCH] Setting " + pi.PropertyType + " as enum");
                    pi.SetValue (model, Enum.ToObject (pi.PropertyType, updateValue.Value), null);
                } else if (pi.PropertyType == typeof (Int32) && updateValue != null && updateValue.Value.GetType () == typeof (Int64)) {
                    // Convert Int64 to Int32 automatically
                    Trace.TraceInformation ("[JSON PATCH] Setting " + pi.PropertyType + " to converted Int64");
                    pi.SetValue (model, Convert.ToInt32 (updateValue.Value), null);
                } else {
                    Trace.TraceInformation ("[JSON PATCH] Setting " + pi.PropertyType + " to " + updateValue.Value.GetType ());
                    // General fallback. For example, the JSON string "5" for an int property
                    // passes every earlier check and becomes 5 through Convert.ChangeType.
                    pi.SetValue (model, Convert.ChangeType (updateValue.Value, pi.PropertyType), null);
                }
            }
        }

        /// <summary>
        /// Merges a JSON object into the dictionary property key by key. A null value removes the
        /// entry. A new key is first given a default instance of the dictionary's second generic
        /// argument and then filled. A primitive value is set directly, or narrowed from Int64 to
        /// Int32. Any other value is patched recursively. The property type must be generic with
        /// the value type at index 1.
        /// </summary>
        static void UpdateDictionary (object model, PropertyInfo pi, string propertyName, object propertyValue)
        {
            JObject updateDictionary = propertyValue as JObject;

            if (updateDictionary == null) {
                Trace.TraceWarning ("[JSON PATCH] Can't update property " + propertyName + " because it is a dictionary and the update is " + propertyValue.GetType ().Name);
                return;
            }
            IDictionary dictionary = pi.GetValue (model, null) as IDictionary;
            // lazy initialize the model dictionary if needed
            if (dictionary == null) {
                dictionary = Activator.CreateInstance (pi.PropertyType, null) as IDictionary;
                pi.SetValue (model, dictionary, null);
            }

            foreach (KeyValuePair<string, JToken> updateEntry in updateDictionary) {
                // a null value means delete
                if (updateEntry.Value == null || updateEntry.Value.Type == JTokenType.Null) {
                    dictionary.Remove (updateEntry.Key);
                    continue;
                }

                // lazy initialize the entry in the dictionary
                if (!dictionary.Contains (updateEntry.Key)) {
                    // For a dictionary with int values, a new key first receives 0, which the
                    // primitive branch below then overwrites.
                    dictionary.Add (updateEntry.Key, Activator.CreateInstance (pi.PropertyType.GetGenericArguments () [1]));
                }

                object modelDictionaryValue = dictionary [updateEntry.Key];
                System.Type modelValueSystemType = modelDictionaryValue.GetType ();
                // The branch is chosen by the runtime type of the stored value. A mismatched
                // primitive only produces a warning and leaves the old value in place.
                if (modelValueSystemType.IsPrimitive) {
                    JValue updateDictionaryPrimitive = updateEntry.Value as JValue;
                    if (updateDictionaryPrimitive.Value.GetType () == modelValueSystemType) {
                        // set the dictionary entry directly
                        dictionary [updateEntry.Key] = updateDictionaryPrimitive.Value;
                    } else if (modelValueSystemType == typeof(Int32) &&
                               updateDictionaryPrimitive.Value.GetType () == typeof(Int64)) {
                        // special case for json.net Int64->Int32 conversion
                        Trace.TraceWarning ("[JSON PATCH] Updating dictionary entry {0} in {1} with converted Int64", updateEntry.Key, propertyName);
                        dictionary [updateEntry.Key] = Convert.ToInt32 (updateDictionaryPrimitive.Value);
                    } else {
                        Trace.TraceWarning ("[JSON PATCH] Can't update dictionary entry " + updateEntry.Key + " in " + propertyName + " because the type expected is " + modelValueSystemType.Name + ", but the update type is " + updateDictionaryPrimitive.Value.GetType ().Name);
                    }
                } else {
                    JObject subUpdate = updateEntry.Value as JObject;
                    if (subUpdate == null) {
                        Trace.TraceWarning ("[JSON PATCH] Can't update dictionary entry " + updateEntry.Key + " in " + propertyName + " because it is non primitive and the update type is " + updateEntry.Value.GetType ().Name);
                        // Unlike the primitive mismatch above, this return stops processing all
                        // remaining entries of the dictionary.
                        return;
                    }
                    UpdateModel (modelDictionaryValue, subUpdate);
                }

            }
        }

        /// <summary>
        /// Matches only on the JsonProperty name, never on the C# name, and includes non-public
        /// properties. The first match wins, and a property without the attribute can never be
        /// patched.
        /// </summary>
        private static PropertyInfo GetProperty (object model, string jsonName)
        {
            PropertyInfo[] properties = model.GetType ().GetProperties (BindingFlags.Public | BindingFlags.NonPublic
                | BindingFlags.Instance);
            foreach (PropertyInfo pi in properties) {
                JsonPropertyAttribute attribute = pi
                    .GetCustomAttribute<JsonPropertyAttribute> ();
                if (attribute != null && attribute.PropertyName == jsonName) {
                    return pi;
                }
            }

            return null;
        }
    }
}
