/*
 * Decides whether a callback component should react to a collider, using its ignore and accept
 * lists of transforms and tags. If either ignore list is non-empty, only the ignore lists are
 * checked. Otherwise the accept lists gate the call, and when all four lists are empty everything
 * passes. With affectToParent, the transforms returned by UniGOFunc.getParents for the collider
 * are matched instead of the collider's own transform.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ComponentCallbackFunction {
	//addressableのタグとトランスフォームをもとに、グローバルに受け入れるかどうかを返す
	public static bool isInvokable(ColliderCallbackInterface callbackComponent, Collider2D coll) {
		
		//| パラメータ格納 |
		Transform[]	ignoreTransforms;	//無視トランスフォーム
		Transform[]	acceptTransforms;	//許可トランスフォーム
		string[]	ignoreTags;			//無視タグ
		string[]	acceptTags;			//許可タグ
		//
		ignoreTransforms = callbackComponent.ignoreTransforms;
		acceptTransforms = callbackComponent.acceptTransforms;
		ignoreTags		 = callbackComponent.ignoreTags;
		acceptTags		 = callbackComponent.acceptTags;

		//対象衝突判定 : 
		//通常はgetParentsでなく自分単体でいいが、メイン院ではtagを親に設定して判定する都合上getparentsを入れている
		Transform[] trans = callbackComponent.affectToParent ? UniGOFunc.getParents(coll.transform, null) : new []{coll.transform};
		
		//親をたどって一気にタグを示しているか
		string[] tags = getTags(trans);
		
		bool isInvokable;
		
		//非・受入判定が少なくとも片方で有効
		if((ignoreTransforms != null && ignoreTransforms.Length != 0) ||
		   (ignoreTags != null && ignoreTags.Length != 0)) {
			
			//非・受入トランスフォーム判定が有効ならば、それを行う
			if(ignoreTransforms != null && ignoreTransforms.Length != 0 && isCollide(ignoreTransforms, trans)) {
				isInvokable = false;
				
			//非・受入トランスフォーム判定を行うべきでない + 非・受入にタグ判定が有効かつ:非・受入タグ判定が通ったので 
			}else if(ignoreTags != null && ignoreTags.Length != 0 && isExist(tags, ignoreTags)) {
				isInvokable = false;

			//非・受入トランスフォーム判定を行うべきでない + 非・受入タグ判定が通らない || 非・受入トランスフォーム判定に当たらない : 
			}else {
				
				isInvokable = true;
			}
		
		//受け入れ判定が有効
		}else {
			
			//受入トランスフォーム判定が有効
			bool isAcceptableTransform = acceptTransforms != null && acceptTransforms.Length != 0;
			bool isAcceptableTag = acceptTags != null && acceptTags.Length != 0;


			
			//受入トランスフォーム判定か受入タグ判定が通る
			if (isAcceptableTransform && isCollide(acceptTransforms, trans)) {
				isInvokable = true;
					
			//受入トランスフォーム判定は有効判定が否となったが、
			//受入タグ判定が有効かつタグの対象物体を含んでいた
			}else if (isAcceptableTag && isExist(tags, acceptTags)) {
				isInvokable = true;
				
			//2種類の受入判定自体が無効
			}else if (!isAcceptableTransform && !isAcceptableTag) {
				isInvokable = true;

			//受入判定が無効
			}else {
				// At least one accept list was set, but neither the transforms nor the tags
				// matched.
				isInvokable = false;
			}
		}
		
		return isInvokable;
	}
	
	//衝突判定
	public static bool isCollide(Transform[] list1, Transform[] list2) {
		// A null list on either side counts as no match.
		if(list1 == null || list2 == null) return false;
		foreach (var a in list1) {
			foreach (var b in list2) {
				if(a == b) {
					return true;
				}
			}
		}
		return false;
	}
	
	//タグを入手
	public static string[] getTags(Transform[] transforms) {
		List<string> list = new List<string>();
		foreach (var trans in transforms) {
			// Objects with no assigned tag report "Untagged", so that name is collected and can be
			// matched by a filter list.
			if(trans.tag != null && trans.tag.Length > 0) {
				list.Add(trans.tag);
			}
		}
		return list.ToArray();
	}
	
	public static bool isExist(string tag, Transform[] list) {
		// Blank or whitespace-only tags never match. This overload compares against each
		// transform's tag.
		if(list == null || tag == null || tag.Trim().Length == 0) return false;
		foreach (var a in list) {
			if(a.tag.Equals(tag)) {
				return true;
			}
		}
		return false;
	}
	public static bool isExist(string tag, string[] list) {
		if(list == null || tag == null || tag.Trim().Length == 0) return false;
		foreach (var a in list) {
			if(a.Equals(tag)) {
				return true;
			}
		}
		return false;
	}
	public static bool isExist(string[] tags1, string[] list) {
		// True if any tag in tags1 appears in list. getTags always returns an array, so tags1 is
		// non-null for the calls here.
		foreach (var a in tags1) {
			if(isExist(a, list)) {
				return true;
			}
		}
		return false;
	}

}
