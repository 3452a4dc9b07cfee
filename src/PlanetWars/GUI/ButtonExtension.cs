/*
 * Base for components that fetch and cache a sibling button of type T on the first access to
 * Button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
	public class ButtonExtension<T>: MonoBehaviour where T : Button
    {
        private T _button;
        public T Button 
        {
            get 
            {
                if (_button == null)
                    _button = GetComponent<T>();
                return _button;
            }
        }
    }
}
