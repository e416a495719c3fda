/*
 * Base for the bot's request units. The constructor shares one coroutine host and lets a subclass
 * set url. Arrange may store a form. Act posts url, form and header through SimpleNetConnect. It
 * passes the parsed node to ProcessData only for an OK response with code 100; any other result
 * throws.
 */
using UnityEngine;
using System.Collections;
using GameUtils;
using SimpleJSON;
using BotList;

public class BaseUnit : IUnit
{
	/// <summary>
	/// Static, so the first unit built fetches the BotTester instance and every later unit reuses
	/// it.
	/// </summary>
	protected static MonoBehaviour target;
	protected WWWForm form;
	public Hashtable header;
	protected string url;

	public BaseUnit()
	{
		if (target == null) {
			target = Singleton<BotTester>.Instance;
		}

		InitURL ();
	}

	protected virtual void InitURL(){}

	public void Arrange(){}

	public void Arrange(WWWForm in_form)
	{
		form = in_form;
	}

	public virtual IEnumerator Act()
	{
		if (string.IsNullOrEmpty (url)) {
			throw new exc (GetType ().Name + ".Act throw url null or empty:" + url);
		}

		ResponseData r = new ResponseData ();

			yield return target.StartCoroutine(Singleton<SimpleNetConnect>.Instance.nExecute(url, r, form, header));
		
			int err = r.responseCode;

		if (r.isOK && r.responseCode == 100) {
							ProcessData (r.node);
		}
		else {
					Assert(r.responseCode + r.wwwText);
		}
	}
	
	protected virtual void ProcessData(JSONNode node){}

	public void Assert(string str)
	{
		throw new exc (GetType ().Name + " throw error : " + str);
	}
}
