using System.Collections.Generic;
using System.Linq;
using FarseerGames.FarseerPhysics;

namespace PlatformerEngine
{
    /// <summary>
    /// Contains all data to store information for the items the player picks up in the game
    /// </summary>
    public class Inventory
    {
        //item list in the inventory class to keep track of the item objects
        protected List<InventoryItem> m_ItemList;
        //the dictionary contain the items and the name of the items
        protected Dictionary<string, InventoryItem> m_Dictionary;

        /// <summary>
        /// Chooses the capacity rules. Player one is capped at the full maximum; the other
        /// inventory is capped at the maximum minus 2 for rope and balloons.
        /// </summary>
        protected bool m_IsPlayerOne;
        #region INVENTORY CONSTRUCTORS
        /// <summary>
        /// Constructor with a list
        /// </summary>
        /// <param name="inItemList"></param>
        /// <param name="isInPlayerOne"></param>
        public Inventory(List<InventoryItem> inItemList, bool isInPlayerOne)
        {
            m_ItemList = inItemList;
            m_IsPlayerOne = isInPlayerOne;
            m_Dictionary = new Dictionary<string, InventoryItem>();
        }

        /// <summary>
        /// Constructor without a list - used to create two seperate inventories for both players
        /// </summary>
        /// <param name="isInPlayerOne"></param>
        public Inventory(bool isInPlayerOne)
        {
            m_IsPlayerOne = isInPlayerOne;
            m_ItemList = new List<InventoryItem>();
            m_Dictionary = new Dictionary<string, InventoryItem>();
        }
        #endregion

        #region INVENTORY METHODS
        /// <summary>
        /// clears up all items after a level is ended - used when the player has died and only
        /// restoring back to level 1
        /// </summary>
        public void EmptyUpInventory()
        {
            // Both collections are cleared together, so GetItemCount reports 0 for everything
            // afterwards.
            m_ItemList.Clear();
            m_Dictionary.Clear();
        }

        //get the amount of item in the inventory
        public int GetItemCount(string inItemName)
        {
            // A name that was never added reads as 0 and does not throw.
            if (m_Dictionary.ContainsKey(inItemName))
                return m_Dictionary[inItemName].Quantity;
            return 0;
        }

        //This method is used for the restoration of used balloon items
        //when the player is standing in its area of effect        
        public void RestoreItem(string inName)
        {
            //First, check if the system has already recorded the item in the 
            //item dictionary, ignore if the item does not exist in the inventory
            if (m_Dictionary.ContainsKey(inName))
            {
                //the quantity of the item must not be negative in order to be restored
                if (m_Dictionary[inName].Quantity >= 0)
                {
                    // Adds one without checking m_MaxBalloon, so a restore can take the count
                    // above the capacity that AddItem enforces.
                    m_Dictionary[inName].AddItem(1);
                }
            }
        }

        //This method uses one such item from the player's inventory
        public void UsedItem(string inItemName)
        {
            //First, check if the system has already recorded the item in the 
            //item dictionary, ignore if the item does not exist in the inventory
            if (m_Dictionary.ContainsKey(inItemName))
            {
                //the amount of item must be stricly greater than 0 in order to be used
                if (m_Dictionary[inItemName].Quantity > 0)
                {
                    //increment the amount of item by -1 each time the item is used
                    m_Dictionary[inItemName].AddItem(-1);
                }
            }
        }

        /// <summary>
        ///  Method to add item to the inventory, returns whether the inventory
        ///  is full or not  
        /// </summary>
        /// <param name="inITem"></param>
        /// <param name="isTwoPlayer"></param>
        /// <returns></returns>
        public bool AddItem(InventoryItem inITem, bool isTwoPlayer)
        {
            //start to intialise the return type with a default variable name
            bool isFull = false;
            //If the lobby was not a single-player game, factor in the
            //max inventory capacity of both players before adding any new
            //items into the inventory
            #region ADD ITEM FOR EACH PLAYER
            if (m_IsPlayerOne)
            {
                //If the item already exist, then determine whether the player
                //has collected the maximum number of the item before incrementing 
                //the quantity
                if (m_Dictionary.ContainsKey(inITem.Name))
                {
                    //Check if the rope has reached the maximum amount
                    if (inITem.Name == "RopePickup")
                    {
                        // isFull only reports whether the cap was already reached before this
                        // pickup. The pickup is still applied and clamped below.
                        if (LevelHelper.CurrentPlayerInformation.m_MaxRope <=
                            m_Dictionary[inITem.Name].Quantity)
                        {
                            //allow the default variable name to be true
                            isFull = true;
                        }
                    }
                    //check if the balloon has reached the maximum amount
                    else if (inITem.Name == "Balloon")
                    {
                        if (LevelHelper.CurrentPlayerInformation.m_MaxBalloon <=
                            m_Dictionary[inITem.Name].Quantity)
                        {
                            //allow the default variable name to be true
                            isFull = true;
                        }
                    }

                    //if the item type is equal to rope pickup, add up 3 rope items each time
                    if (inITem.Name == "RopePickup")
                    {
                        // Rope always adds 3, whatever inITem.Quantity is. The clamp then compares
                        // the new total plus inITem.Quantity. Example: with max 4, a held 3 and an
                        // incoming quantity of 1, the count becomes 6, and 6 + 1 > 4 sets it to 4.
                        m_Dictionary[inITem.Name].AddItem(3);
                        //if the player has a max number of 4 balloon and item that is added up
                        //exceeds the max number, then it will default back to the max number
                        //of the player
                        if (LevelHelper.CurrentPlayerInformation.m_MaxRope <
                            m_Dictionary[inITem.Name].Quantity + inITem.Quantity)
                        {
                            //forcibly set the number of rope to equal the max number
                            m_Dictionary[inITem.Name].Quantity =
                                LevelHelper.CurrentPlayerInformation.m_MaxRope;
                        }
                    }
                    //if the item type is equal to balloon, add up 3 balloon items each time
                    else if (inITem.Name == "Balloon")
                    {
                        // Same rule as rope. The count adds 3, then is clamped to m_MaxBalloon
                        // whenever the total plus the incoming quantity exceeds it.
                        m_Dictionary[inITem.Name].AddItem(3);
                        //if the player has a max number of 4 balloon and item that is added up
                        //exceeds the max number, then it will default back to the max number
                        //of the player
                        if (LevelHelper.CurrentPlayerInformation.m_MaxBalloon <
                            m_Dictionary[inITem.Name].Quantity + inITem.Quantity)
                        {
                            //forcibly set the number of balloon to equal the max number
                            m_Dictionary[inITem.Name].Quantity =
                                LevelHelper.CurrentPlayerInformation.m_MaxBalloon;
                        }
                    }
                        //if the item is not balloon or rope, just added it up by the amount
                    else
                        m_Dictionary[inITem.Name].AddItem(inITem.Quantity);
                }
                //if the item doesn't exist in the dictionary, add in the item
                //into the dictionary
                else
                {
                    // The first pickup of any name creates a new entry with the incoming quantity.
                    // Rope and balloon then overwrite that quantity just below.
                    InventoryItem tempItem = new InventoryItem(inITem.Quantity, inITem.Name);
                    m_Dictionary[inITem.Name] = tempItem;
                    //if the item is rope or balloon, all of the items should default to the
                    //maximum number of player's capacity, each with 3 items at a time
                    if (inITem.Name == "RopePickup" || inITem.Name == "Balloon")
                    {
                        //if the p's number of balloon item is at least 3, balloon item will default
                        //to just 3 items, otherwise it defaults to the maximum number
                        if (LevelHelper.CurrentPlayerInformation.m_MaxBalloon >= 3 &&
                            inITem.Name == "Balloon")
                        {
                            // A first balloon pickup starts at 3, or at the maximum when that is
                            // smaller. Example: with max 2 it starts at 2.
                            m_Dictionary[inITem.Name].Quantity = 3;
                        }
                        //apply the number of item to be default to the p's max capacity
                        //in terms of balloon item
                        else if (inITem.Name == "Balloon")
                        {
                            m_Dictionary[inITem.Name].Quantity =
                                LevelHelper.CurrentPlayerInformation.m_MaxBalloon;
                        }

                        //same approach is applied to rope item
                        if (LevelHelper.CurrentPlayerInformation.m_MaxRope >= 3 &&
                            inITem.Name == "RopePickup")
                        {
                            // A first rope pickup follows the same rule: min(3, m_MaxRope).
                            m_Dictionary[inITem.Name].Quantity = 3;
                        }
                        else if (inITem.Name == "RopePickup")
                        {
                            m_Dictionary[inITem.Name].Quantity =
                                LevelHelper.CurrentPlayerInformation.m_MaxRope;
                        }
                    }
                }
            }

            //apply the approach to the 2nd player
            else
            {
                //If the item already exist, then determine whether the player
                //has collected the maximum number of the item before incrementing 
                //the quantity
                if (m_Dictionary.ContainsKey(inITem.Name))
                {
                    //check if the rope has reached the maximum amount
                    if (inITem.Name == "RopePickup")
                    {
                        //the number of rope items defaults to MAX_ROPE - 2
                        if (LevelHelper.CurrentPlayerInformation.m_MaxRope - 2 <=
                            m_Dictionary[inITem.Name].Quantity)
                        {
                            //allow the default variable name to be true
                            isFull = true;
                        }
                    }
                    //check if the balloons has reached the maximum amount
                    else if (inITem.Name == "Balloon")
                    {
                        //the number of balloon defaults to MAX_BALLOON - 2
                        if (LevelHelper.CurrentPlayerInformation.m_MaxBalloon - 2 <=
                            m_Dictionary[inITem.Name].Quantity)
                        {
                            //allow the default variable name to be true
                            isFull = true;
                        }
                    }

                    //if the item type is equal to rope pickup, add up 3 rope items each time
                    if (inITem.Name == "RopePickup")
                    {
                        // The second inventory's cap is m_MaxRope - 2. Example: with max 6 it is
                        // 4, so 3 held + 3 becomes 6, then is clamped to 4.
                        m_Dictionary[inITem.Name].AddItem(3);

                        //if the player has a max number of 4 balloon and the item that is added up
                        //exceeds the max number, then it will default back to the max-2 number
                        //of the player
                        if (LevelHelper.CurrentPlayerInformation.m_MaxRope - 2 <
                            m_Dictionary[inITem.Name].Quantity + inITem.Quantity)
                        {
                            //forcibly deal with this scenario
                            m_Dictionary[inITem.Name].Quantity =
                                LevelHelper.CurrentPlayerInformation.m_MaxRope - 2;
                        }
                    }
                    //if the item type is equal to balloon, add up 3 balloon items each time
                    else if (inITem.Name == "Balloon")
                    {
                        // The balloon cap for this inventory is m_MaxBalloon - 2, checked the same
                        // way as rope.
                        m_Dictionary[inITem.Name].AddItem(3);

                        //if the player has a max number of 4 balloon and the item that is added up
                        //exceeds the max number, then it will default back to the max-2 number
                        //of the player
                        if (LevelHelper.CurrentPlayerInformation.m_MaxBalloon - 2 <
                            m_Dictionary[inITem.Name].Quantity + inITem.Quantity)
                        {
                            //forcibly deal with this scenario
                            m_Dictionary[inITem.Name].Quantity =
                                LevelHelper.CurrentPlayerInformation.m_MaxBalloon - 2;
                        }
                    }
                        //if the item is not balloon or rope, just added it up by the amount
                    else
                        m_Dictionary[inITem.Name].AddItem(inITem.Quantity);
                }
                //if the item doesn't exist in the dictionary, add in the item
                //into the dictionary
                else
                {
                    InventoryItem tempItem = new InventoryItem(inITem.Quantity, inITem.Name);
                    m_Dictionary[inITem.Name] = tempItem;
                    //if the item is rope or balloon, all of the items should default to the
                    //maximum number of player's capacity, each with 3 items at a time
                    if (inITem.Name == "RopePickup" || inITem.Name == "Balloon")
                    {
                        //if the p's number of balloon item -2 is at least 3, balloon item will default
                        //to just 3 items, otherwise it defaults to the maximum number
                        if (LevelHelper.CurrentPlayerInformation.m_MaxBalloon - 2 >= 3 &&
                            inITem.Name == "Balloon")
                        {
                            // A first pickup gets 3 when max - 2 is at least 3, for example when
                            // max is 5 or more.
                            m_Dictionary[inITem.Name].Quantity = 3;
                        }
                        //apply the number of item to be default to the p's max-2 capacity
                        //in terms of balloon item for single player mode
                        else if (inITem.Name == "Balloon" && !isTwoPlayer)
                        {
                            // Single player with a small maximum starts at max - 2. Example: max 4
                            // gives 2.
                            m_Dictionary[inITem.Name].Quantity =
                                LevelHelper.CurrentPlayerInformation.m_MaxBalloon - 2;
                        }
                        //apply the number of item to be default to the p's max-1 capacity
                        //in terms of balloon item for two player mode
                        else if (inITem.Name == "Balloon")
                        {
                            // Two-player mode with a small maximum starts at max - 1, one more
                            // than the later cap of max - 2. Example: max 4 gives 3, while the cap
                            // is 2.
                            m_Dictionary[inITem.Name].Quantity =
                                LevelHelper.CurrentPlayerInformation.m_MaxBalloon - 1;
                        }

                        //apply the approach on the rope item
                        if (LevelHelper.CurrentPlayerInformation.m_MaxRope - 2 >= 3 &&
                            inITem.Name == "RopePickup")
                        {
                            // Rope uses the same three-way rule as balloons: 3, then max - 2 in
                            // single player, then max - 1 in two-player mode.
                            m_Dictionary[inITem.Name].Quantity = 3;
                        }
                        else if (inITem.Name == "RopePickup" && !isTwoPlayer)
                        {
                            m_Dictionary[inITem.Name].Quantity =
                                LevelHelper.CurrentPlayerInformation.m_MaxRope - 2;
                        }
                        else if (inITem.Name == "RopePickup")
                        {
                            m_Dictionary[inITem.Name].Quantity =
                                LevelHelper.CurrentPlayerInformation.m_MaxRope - 1;
                        }
                    }
                }
            }
            #endregion
            // Only true when an existing rope or balloon entry was already at its cap before this
            // call. New entries and other item names always return false.
            return isFull;
        }
        #endregion
    }
}
