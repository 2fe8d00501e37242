/*
 * Holds an item's name, fixed at construction, and a quantity that can be set directly or
 * increased with AddItem. TriggerEffects is a virtual hook with an empty body.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PlatformerEngine
{
    public class InventoryItem
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
        }
        
        private int m_Quantity = 1;
        public int Quantity
        {
            get {return m_Quantity; }
            set { m_Quantity = value; }
        }

        public InventoryItem(int quantity,string inName)
        {
            m_Quantity = quantity;
            m_Name = inName;
        }

        public void AddItem(int quantity)
        {
            // No bounds are applied, so a negative argument lowers the count and can take it below
            // zero.
            m_Quantity += quantity;
        }

        public virtual void TriggerEffects()
        {

        }

    }
}
