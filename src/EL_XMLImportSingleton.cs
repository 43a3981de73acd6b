/*
 * Fills a singleton's public fields from a resource XML named after the class before the singleton
 * registers. Awake runs Import first and then the base Awake, so Initialize already sees the
 * loaded data. Each field is read with an XmlSerializer whose root element is the field name, and
 * the serializers are cached in a static dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

/*=========================================================================================
  ライブラリ：XML から読み込むシングルトン

  Resources/XML/<クラス名>.xml を読み、クラスの public フィールドを埋めてから Initialize する。
  ルート要素はクラス名、その子要素がフィールド名、中身は XmlSerializer の形
  （配列の要素は型名、列挙は名前）。無い要素のフィールドはそのまま。
    <Animals>
      <List>
        <Animal>
          <ID>1</ID>
          <Name><Japanese>ライオン</Japanese><English>Lion</English></Name>
          <Levels><Level><Cost>50</Cost>...</Level></Levels>
        </Animal>
      </List>
    </Animals>
=========================================================================================*/
public class EL_XMLImportSingleton<T> : EL_Singleton<T> where T : EL_XMLImportSingleton<T>
{
	private const string PATH_FORMAT = "XML/{0}";

	// フィールドごとのシリアライザ（生成が重いので使い回す）
	private static Dictionary<string, XmlSerializer> sSerializers = new Dictionary<string, XmlSerializer>();

	protected override void Awake()
	{
		// Import runs even for a second instance that the base Awake will not register.
		Import();
		base.Awake();
	}

	// XML から public フィールドを読み込む
	private void Import()
	{
		string zPath = string.Format(PATH_FORMAT, typeof(T).Name);
		TextAsset zText = Resources.Load(zPath, typeof(TextAsset)) as TextAsset;
		if (zText == null)
		{
			Debug.LogError(string.Format("XML is not found. [{0}]", zPath));
			return;
		}

		XmlDocument zDocument = new XmlDocument();
		// Malformed XML throws here, before any field has been set.
		zDocument.LoadXml(zText.text);

		// DeclaredOnly leaves out public fields inherited from base classes of T.
		foreach (FieldInfo zField in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			XmlElement zElement = zDocument.DocumentElement[zField.Name];
			if (zElement == null) continue;

			XmlSerializer zSerializer;
			// The key is only the field name, but static fields of a generic class are separate
			// for each T, so different singleton types never share entries.
			if (!sSerializers.TryGetValue(zField.Name, out zSerializer))
			{
				zSerializer = new XmlSerializer(zField.FieldType, new XmlRootAttribute(zField.Name));
				sSerializers.Add(zField.Name, zSerializer);
			}
			// XmlNodeReader lets the serializer read the element straight from the loaded
			// document. The result replaces whatever value the field held before.
			zField.SetValue(this, zSerializer.Deserialize(new XmlNodeReader(zElement)));
		}
	}
}
