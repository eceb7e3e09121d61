/*
 * Extension helpers for Unity hierarchies. FindChild walks a slash-separated path one child level
 * at a time, and FindChildObjectsWithTag collects tagged objects across a whole subtree. Set
 * copies one transform's local pose onto another, and DestroyObject forwards to Object.Destroy.
 * The methods share no state and can be called in any order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace CoreLib
{
        public static class GameObjectUtils
        {
            /**
             * Get GameObject by path, e.g. "PageTabsCell/AvatarImage".
             */
            public static GameObject FindChild(this GameObject _root, string _name, bool _enableWildcards = false)
            {
                // Each segment is one level deeper. An empty name, or a doubled slash, gives an
                // empty segment that matches only a child with an empty name.
                string[] pathNodes = _name.Split('/');

                Transform curTransform = _root.transform;
                string token;
                foreach (string node in pathNodes)
                {
                    // With wildcards on, a segment ending in '*' becomes a prefix: "Avatar*"
                    // matches a child named "AvatarImage", and a lone "*" matches any child.
                    if (_enableWildcards && node.Length > 0 && node[node.Length - 1] == '*')
                        token = node.Substring(0, node.Length - 1);
                    else
                        token = null;
                    bool found = false;

                    // Children are scanned from last to first, so when several match, the one with
                    // the highest sibling index is taken.
                    for (int i = curTransform.childCount; i > 0; --i)
                    {
                        if (token != null)
                        {
                            found = curTransform.GetChild(i - 1).name.StartsWith(token);
                        }
                        else
                        {
                            found = curTransform.GetChild(i - 1).name == node;
                        }
                        if (found)
                        {
                            curTransform = curTransform.GetChild(i - 1);
                            break;
                        }
                    }

                    // The walk stops at the first segment with no match, so a partial path gives
                    // null rather than the deepest object reached.
                    if (!found)
                    {
                        return null;
                    }
                }
                return curTransform.gameObject;
            }

            /**
             * Find every descendant gameobject (root included) with the specified tag.
             */
            public static GameObject[] FindChildObjectsWithTag(this GameObject _root, string _tag)
            {
                // The bool test on _root uses Unity's null check, so a destroyed object is
                // rejected just like null.
                if (!_root || string.IsNullOrEmpty(_tag))
                {
                    throw new System.ArgumentException("Illegal arguments passed to FindGameObjectsWithTag()!");
                }

                //every targeting game object
                List<GameObject> result = new List<GameObject>();

                //store children
                List<Transform> transformList = new List<Transform>();
                transformList.Add(_root.transform);
                
                //do until no more child's
                while (transformList.Count > 0)
                {
                    // The list works as a stack, which makes the search depth-first. Children are
                    // pushed in index order, so later siblings are visited first, and the result
                    // follows that order.
                    Transform currentTrans = transformList[transformList.Count - 1];
                    transformList.RemoveAt(transformList.Count - 1);
                    
                    //search all children
                    if (currentTrans.childCount > 0)
                    {
                        for (int i = 0; i < currentTrans.childCount; i++)
                        {
                            transformList.Add(currentTrans.GetChild(i));
                        }
                    }
                    
                    //is current transform tagged properly
                    if (currentTrans.CompareTag(_tag))
                    {
                        result.Add(currentTrans.gameObject);
                    }
                }
                return result.ToArray();
            }

            /// <summary>
            /// Only local values are copied, so both transforms share a world pose only under the
            /// same parent, which the optional reparent step gives.
            /// </summary>
            public static void Set(this Transform _ltrans, Transform _rtrans, bool _reparent = false)
            {
                _ltrans.localPosition = _rtrans.localPosition;
                _ltrans.localRotation = _rtrans.localRotation;
                _ltrans.localScale = _rtrans.localScale;
                // The parent is set without keeping the world pose, so the local values copied above
                // stay as they are under the new parent.
                if (_reparent)
                    _ltrans.SetParent(_rtrans.parent, false);
            }

            /// <summary>
            /// Object.Destroy defers removal to the end of the current frame, so the object stays
            /// reachable until then.
            /// </summary>
            public static void DestroyObject(UnityEngine.Object _object)
            {
                UnityEngine.Object.Destroy(_object);
            }
        }
}
