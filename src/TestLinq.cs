/*
 * Logs the even numbers among 20 random values, sorted from largest to smallest. LinqTest uses
 * query syntax, and LinqTest2, which Start calls, gets the same result with method syntax.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class TestLinq : MonoBehaviour {
	public TestLinq() {
	}

	void Start() {
		LinqTest2();
	}
	
	List<int> DataList(int howMany) {
		List<int> dataResult = new List<int>();
		for(int i = 0; i < howMany ; i++) {
			// Integer Random.Range excludes its maximum, so values run from 0 to 99999.
			dataResult.Add(Random.Range(0,100000));
		}
		return dataResult;
	}

	void LinqTest() {
		List<int> dataList = DataList(20);
		IOrderedEnumerable<int> res = from n in dataList where n%2==0 orderby n descending select n;
		
		string resultStr = string.Empty;
		foreach(int n in res) {
			// A comma and space follow every number, including the last.
			resultStr += n.ToString() + ", ";
		}

		Debug.Log(resultStr);
	}

	void LinqTest2() {
		List<int> dataList = DataList(20);
		IOrderedEnumerable<int> res =
			dataList.Where(n => {return n%2==0;}).OrderByDescending(n=>{return n;});

		string resultStr = string.Empty;
		foreach(int n in res) {
			resultStr += n.ToString() + ", ";
		}
		
		Debug.Log(resultStr);
	}
}
