/*
 * Keeps a stack of open panels that implement EscapeEnabled and routes the Escape key to the
 * newest one. Panels are pushed with AddNewObject and leave through RemoveLastObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelManager : ManagerPersistent<PanelManager>
    {

    public interface EscapeEnabled
    {
        void EnableEscape();

        void DoEscape();
    }

    /// <summary>
    /// The last element is the top. The same object can appear more than once if it is added twice.
    /// </summary>
    public List<EscapeEnabled> _objectsStack = new List<EscapeEnabled>();

    public EscapeEnabled LastObject()
    {
        if (_objectsStack.Count > 0)
        {
            return _objectsStack[_objectsStack.Count - 1];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Removes the first occurrence of obj wherever it sits, not necessarily the top; an object not
    /// in the list is ignored.
    /// </summary>
    public void RemoveLastObject(EscapeEnabled obj)
    {
        if (_objectsStack.Count > 0)
            _objectsStack.Remove(obj);
    }

    public void AddNewObject(EscapeEnabled obj)
    {

        Debug.Log("hhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhh");
            _objectsStack.Add(obj);
        
    }

    /// <summary>
    /// On Escape release, only the top entry's DoEscape runs; the entry stays on the stack until
    /// something calls RemoveLastObject.
    /// </summary>
    void Update()
    {
        if (LastObject() != null)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (LastObject() != null)
                {
                    LastObject().DoEscape();
                }
                else
                {
                    if (_objectsStack.Count > 0)
                        _objectsStack.RemoveAt(_objectsStack.Count - 1);
                }
            }
        }
    }

    }
