/*
 * Shows a portrait screen that lists two VIP subscription offers with prices and lets the user
 * tick one and start a purchase through the hosting activity. LoadContent builds the tick and buy
 * entries, registers the screen on GameClient and fills the offer lists with fixed prices.
 * OnLoadProductList or OnGetItems can later replace those lists with store or server data.
 * HandleInput turns touches into pressed and selected entries, and the Selected handlers record
 * the choice in the shared static Vip_Buy_Select. Update raises pending alert messages and
 * refreshes on request, while Draw renders the layout, the entries and a timed loading spinner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA;
using AEMobile.Android.GameFramework.XNA.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System.Xml.Serialization;
using System.ComponentModel;
using Android.Content;
using Android.App;
using RallaVia;
using RallaVia.Screens;
using StoreLauncher;
using RallaVia.GameClients;
using AEMobile.Android.GameFramework.XNA.GameServiceModels;

namespace BravaRa
{
	public class BecomeVIPScreen : GameScreen
	{
		#region Fields
		public SpriteFont Arial_31_Font;
		public SpriteFont MSSansSerif_20_Font;
		public SpriteFont MSSansSerif_20_BoldItalic_Font;
		public SpriteFont MSSansSerif_24_Font;

		// Textures
		Texture2D Blank;
		Texture2D Title_bg;
		Texture2D ico_crown;

		Texture2D Select_Tick;
		Texture2D Select_Tick_On;
		Texture2D btn_buy;
		Texture2D btn_buy_on;

		// IAP		
		RallaVia.Screens.IAPPaymentScreen iapScreen;

		/// <summary>
		/// Main touchable entries, in the order they are hit-tested and drawn; HandleInput uses an
		/// entry's index here to select it.
		/// </summary>
		List<MenuEntry> menuEntries;

		/// <summary>
		/// Tick entries for the first and second offer; index 0 of the price and name lists belongs
		/// to Vip_1 and index 1 to Vip_2.
		/// </summary>
		MenuEntry Vip_1_MenuEntry;
		MenuEntry Vip_2_MenuEntry;
		MenuEntry Vip_Buy_MenuEntry;


		/// <summary>
		/// While true, HandleInput ignores new presses on the main entries and Draw shows the pop
		/// layer.
		/// </summary>
		public bool IsPop;
		public bool IsPop_Loading;
		/// <summary>
		/// Milliseconds the loading pop has been shown; Draw clears the pop once this passes 8600.
		/// </summary>
		public int IsPop_Loading_Delay;
		Texture2D bg_pop_loading;
		/// <summary>
		/// Entries of the pop layer, updated and drawn only through the pop paths and emptied by
		/// IntialPop.
		/// </summary>
		List<MenuEntry> menuEntries_Pop;
		// Loading Control
		int isPop_Loading_loading_index;
		/// <summary>
		/// Spinner animation state: the frame index runs 0 to 7 and the delay counts milliseconds
		/// toward the next frame.
		/// </summary>
		int isPop_Loading_loading_delay;

		/// <summary>
		/// Chooses where the back key leads and whether UnloadContent restores the ad position.
		/// </summary>
		public bool IsScreenPopUp;
		/// <summary>
		/// Set from outside; Update reloads the offer list once the client is connected and logged
		/// in, then clears it.
		/// </summary>
		public bool IsRefresh;

        /// <summary>
        /// Store or server products behind the two offers, kept alongside the price and name lists.
        /// </summary>
        public List<ProductListingBase> productListingBase_List = null;
        public List<Item> Item_List = null;

        /// <summary>
        /// Product ids passed to buyItem; only showVipMenue sets them.
        /// </summary>
        string productOneMonthName = "";
        string productSixMonthName = "";
        /// <summary>
        /// Static, so the chosen offer is shared by every instance; "Vip_1" or "Vip_2" enables
        /// buying, anything else triggers the selection alert.
        /// </summary>
        public static string Vip_Buy_Select;

        /// <summary>
        /// Parallel display lists; Draw only shows prices and names when both hold exactly two
        /// entries.
        /// </summary>
        public List<string> Vip_Price_List = null;
        public List<string> Vip_Name_List = null;

		// xna message
		public string ShowMessage_Title;
		/// <summary>
		/// A non-empty title is picked up by Update, shown once as an Android alert and then
		/// cleared.
		/// </summary>
		public string ShowMessage_Content;

		#endregion

		#region Constructor
		public BecomeVIPScreen()
		{
			Name = "BecomeVIPScreen";
			Orientation = DisplayOrientation.Portrait;
		}
		#endregion

		#region Content Loading
		/// <summary>
		/// Loads fonts and textures, builds the entries, hooks the back key and fills the offer
		/// lists; the tick entries must exist before Vip_List_GetServer runs, since it resets and
		/// shows them.
		/// </summary>
		protected override void LoadContent()
		{
			// IAP
			iapScreen = new RallaVia.Screens.IAPPaymentScreen();
			Config.isSociaScreen = true;

			base.LoadContent();
			AccelerometerEnabled = false;

			Arial_31_Font = LoadSync<SpriteFont>("Arial_31_Font", @"Fonts\Social\Arial_31");
			MSSansSerif_20_Font = LoadSync<SpriteFont>("MSSansSerif_20_Font", @"Fonts\Social\MSSansSerif_17");
			MSSansSerif_20_BoldItalic_Font = LoadSync<SpriteFont>("MSSansSerif_20_BoldItalic_Font", @"Fonts\Social\MSSansSerif_20_BoldItalic");
			MSSansSerif_24_Font = LoadSync<SpriteFont>("MSSansSerif_24_Font", @"Fonts\Social\MSSansSerif_24");
			Blank = LoadSync<Texture2D>("Blank", @"Textures\Social\Common\blank");
			Title_bg = LoadSync<Texture2D>("Title_bg", @"Textures\Social\Social\BecomeVip\bg_title_vip");
			ico_crown = LoadSync<Texture2D>("ico_crown", @"Textures\Social\Social\BecomeVip\ico_crown");

			Select_Tick = LoadSync<Texture2D>("Select_Tick", @"Textures\Social\Social\Common\gou");
			Select_Tick_On = LoadSync<Texture2D>("Select_Tick_On", @"Textures\Social\Social\Common\gou_on");
			btn_buy = LoadSync<Texture2D>("btn_buy", @"Textures\Social\Social\BecomeVip\btn_buy");
			btn_buy_on = LoadSync<Texture2D>("btn_buy_on", @"Textures\Social\Social\BecomeVip\btn_buy_on");
			
			menuEntries = new List<MenuEntry>();

			// Tick entries start hidden and become visible only once an offer is filled in for
			// their row.
			Vip_1_MenuEntry = new MenuEntry(Select_Tick);
			Vip_1_MenuEntry.Name = "Vip_1_MenuEntry";
			Vip_1_MenuEntry.Texture_Item = Select_Tick;
			Vip_1_MenuEntry.Texture_AlternateItem = Select_Tick_On;
			Vip_1_MenuEntry.AlternateTime = 60;
			Vip_1_MenuEntry.Position = new Vector2(20, 490);
			Vip_1_MenuEntry.IsVisible = false;
			Vip_1_MenuEntry.Selected += Vip_1_MenuEntry_Selected;
			AddMenuEntry(Vip_1_MenuEntry);

			Vip_2_MenuEntry = new MenuEntry(Select_Tick);
			Vip_2_MenuEntry.Name = "Vip_2_MenuEntry";
			Vip_2_MenuEntry.Texture_Item = Select_Tick;
			Vip_2_MenuEntry.Texture_AlternateItem = Select_Tick_On;
			Vip_2_MenuEntry.AlternateTime = 60;
			Vip_2_MenuEntry.Position = new Vector2(20, 580);
			Vip_2_MenuEntry.IsVisible = false;
			Vip_2_MenuEntry.Selected += Vip_2_MenuEntry_Selected;
			AddMenuEntry(Vip_2_MenuEntry);

			Vip_Buy_MenuEntry = new MenuEntry(btn_buy);
			Vip_Buy_MenuEntry.Name = "Vip_Buy_MenuEntry";
			Vip_Buy_MenuEntry.Texture_Item = btn_buy;
			Vip_Buy_MenuEntry.Texture_AlternateItem = btn_buy_on;
			Vip_Buy_MenuEntry.AlternateTime = 60;
			Vip_Buy_MenuEntry.Position = new Vector2(24, 693);			
			Vip_Buy_MenuEntry.Selected += Vip_Buy_MenuEntry_Selected;
			AddMenuEntry(Vip_Buy_MenuEntry);
			
			// Loading 			
			bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", @"Textures\Social\Common\loading");

			// Created before IntialPop, which clears this list.
			menuEntries_Pop = new List<MenuEntry>();
			
			IntialPop();
			
			BackKeyPressed += OnCancel;
			
			// Lets code outside the screen reach it through GameClient; UnloadContent clears the
			// reference again.
			GameClient.becomeVIPScreen = this;

			// IAP
			productListingBase_List = null;
			// Reset before Vip_List_GetServer fills them, so nothing from an earlier visit is
			// drawn or bought.
			Item_List = null;
			Vip_Buy_Select = "";
			Vip_Price_List = null;
			Vip_Name_List = null;
			Vip_List_GetServer();

			// xna message
			ShowMessage_Title = "";
			ShowMessage_Content = "";
			Config.isSociaScreen = true;
			// Touch positions are mapped back through the inverse of this matrix in HandleInput.
			TransformMatrix = Config.MatrixDisplay;
		}
		/// <summary>
		/// Drops the GameClient reference so this screen is no longer reached after unload, and
		/// when shown as a pop-up puts the ad back at the configured reference position.
		/// </summary>
		public override void UnloadContent() 
		{
			GameClient.becomeVIPScreen = null;
			
			base.UnloadContent();
			if (IsScreenPopUp) {
				(this.Context as MelralixSlotsOnline).SetAd (Config.referenceAdPositionName);
			}
		}
		#endregion

		#region IAP
		/// <summary>
		/// Shows the loading spinner, resets both tick entries to the unticked texture and fills
		/// the offers with fixed values; the spinner stays until IntialPop runs from a product
		/// callback or the 8600 ms timeout in Draw.
		/// </summary>
		public void Vip_List_GetServer()
		{
            LoadingPop();

            Vip_1_MenuEntry.IntialMenuEntry();
            Vip_1_MenuEntry.Texture_Item = Select_Tick;
            Vip_1_MenuEntry.Texture_AlternateItem = Select_Tick_On;

            Vip_2_MenuEntry.IntialMenuEntry();
            Vip_2_MenuEntry.Texture_Item = Select_Tick;
            Vip_2_MenuEntry.Texture_AlternateItem = Select_Tick_On;

            showVipMenue();
		}

        /// <summary>
        /// Builds the two-entry price and name lists and the product ids: a user who was never VIP
        /// gets the first-month offer in row one, others the one-month offer, and row two is always
        /// the half-year offer.
        /// </summary>
        private void showVipMenue()
        {
            Vip_Price_List = new List<string>();
            Vip_Name_List = new List<string>();
            if (!GameClient.IntialUserInfo.IsVip_Ever)
            {
                productOneMonthName = "com.melrarel.luckyoslots.vip_first";
                Vip_Price_List.Add("$0.99");
                Vip_Name_List.Add("VIP for first month");
                this.Vip_1_MenuEntry.IsVisible = true;
            }
            else
            {
                productOneMonthName = "com.melrarel.luckyoslots.vip_onemonth";
                Vip_Price_List.Add("$1.99");
                Vip_Name_List.Add("VIP for one month");
                this.Vip_1_MenuEntry.IsVisible = true;
            }

            productSixMonthName = "com.melrarel.luckyoslots.vip_halfyear";
            Vip_Price_List.Add("$9.99");
            Vip_Name_List.Add("VIP for half year");
            this.Vip_2_MenuEntry.IsVisible = true;
        }

		/// <summary>
		/// Rebuilds the offer lists from store listings matched by id against
		/// Config.IAP_ProductIds_VIP, using id 0 for row one only for users never VIP, id 1 only
		/// for former VIPs, and id 2 for row two. Both rows always add an entry, so Draw still sees
		/// two; a missing product leaves an empty price and name and hides its tick. The selection
		/// is cleared, so the user must tick again.
		/// </summary>
		public void OnLoadProductList(Exception ex, ProductListingBase[] inProductListingBase)
		{
			#region Products
			// Ends the loading pop started by Vip_List_GetServer.
			IntialPop();

			productListingBase_List = new List<ProductListingBase>();
			Item_List = new List<Item>();
			Vip_Buy_Select = "";
			Vip_Price_List = new List<string>();
			Vip_Name_List = new List<string>();
			
			ProductListingBase product_1 = null;
			ProductListingBase product_2 = null;
			if (inProductListingBase != null && inProductListingBase.Length > 0)
			{
				for (int i = 0; i < inProductListingBase.Length; i++)
				{
					ProductListingBase product = inProductListingBase[i];
					// When several listings share an id, the loop keeps the last one.
					if(product.ProductId == Config.IAP_ProductIds_VIP[0])
					{
						if (!GameClient.IntialUserInfo.IsVip_Ever)
						{
							product_1 = product; 
						}                    	
					}
					else if(product.ProductId == Config.IAP_ProductIds_VIP[1])
					{
						if (GameClient.IntialUserInfo.IsVip_Ever)
						{
							product_1 = product;
						}                      
					}
					else if(product.ProductId == Config.IAP_ProductIds_VIP[2])
					{
                        product_2 = product;
					}
				}
			}

			if (product_1 != null)
			{
				// Keeps only characters the font can draw: SpriteFont.MeasureString throws for a
				// character it has no glyph for, and that character is dropped instead of breaking
				// Draw later.
				string price = product_1.FormattedPrice;
				char[] priceChar = price.ToCharArray();
				price = "";
				if (priceChar != null && priceChar.Length > 0)
				{
					for (int i = 0; i < priceChar.Length; i++)
					{
						try
						{
							MSSansSerif_24_Font.MeasureString(priceChar[i].ToString());
							price += priceChar[i].ToString();
						}
						catch(Exception)
						{

						}
					}
				}

                productListingBase_List.Add(product_1);
                Vip_Price_List.Add(price);
                Vip_Name_List.Add(product_1.Name);
				this.Vip_1_MenuEntry.IsVisible = true;
			}
			else
			{
                productListingBase_List.Add(product_1);
				Vip_Price_List.Add("");
				Vip_Name_List.Add("");
				this.Vip_1_MenuEntry.IsVisible = false;
			}

			// Same filtering as row one; a missing half-year product leaves row two blank and its
			// tick hidden.
			if (product_2 != null)
			{
				string price = product_2.FormattedPrice;
				char[] priceChar = price.ToCharArray();
				price = "";
				if (priceChar != null && priceChar.Length > 0)
				{
					for (int i = 0; i < priceChar.Length; i++)
					{
						try
						{
							MSSansSerif_24_Font.MeasureString(priceChar[i].ToString());
							price += priceChar[i].ToString();
						}
						catch(Exception)
						{
							
						}
					}
				}

                productListingBase_List.Add(product_2);
                Vip_Price_List.Add(price);
                Vip_Name_List.Add(product_2.Name);
				this.Vip_2_MenuEntry.IsVisible = true;
			}
			else
			{
                productListingBase_List.Add(product_2);
				Vip_Price_List.Add("");
				Vip_Name_List.Add("");
				this.Vip_2_MenuEntry.IsVisible = false;
			}
			
			#endregion
		}

		/// <summary>
		/// Rebuilds the offer lists from server items matched by display name, with the same
		/// first-month or one-month choice as OnLoadProductList. Unlike that method, a missing item
		/// adds nothing, so the lists then hold fewer than two entries and Draw shows no prices or
		/// names.
		/// </summary>
		public void OnGetItems(GameServiceResult inGameServiceResult)
		{
			#region Products
			IntialPop();

            productListingBase_List = new List<ProductListingBase>();
			Item_List = new List<Item>();
			Vip_Buy_Select = "";
			Vip_Price_List = new List<string>();
			Vip_Name_List = new List<string>();
			
			Item[] items = (Item[])inGameServiceResult.State;
			
			Item product_1 = null;
			Item product_2 = null;
			if (items != null && items.Length > 0)
			{
				// Walks backwards, so among items with the same name the one earliest in the array
				// is kept.
				for (int i = items.Length-1; i >= 0; i--)
				{
					Item item = items[i];

					if (item.Name == "VIP for first month")
					{
						if (!GameClient.IntialUserInfo.IsVip_Ever)
						{
							product_1 = item; 
						}                    	
					}
					else if (item.Name == "VIP for one month")
					{
						if(GameClient.IntialUserInfo.IsVip_Ever)
						{
							product_1 = item;
						}                      
					}
					else if (item.Name == "VIP for half year")
					{
						product_2 = item;
					}
				}
			}

			if (product_1 != null)
			{
                Item_List.Add(product_1);
				double price_f = product_1.Price;
				
				// Prices are formatted with the current culture, so a comma decimal mark is turned
				// into a point, for example 1.99 shown as "1,99" becomes "$1.99".
				string price = "$" + price_f.ToString();
				price =  price.Replace(",", ".");
				char[] priceChar = price.ToCharArray();
				price = "";
				if (priceChar != null && priceChar.Length > 0)
				{
					for (int i = 0; i < priceChar.Length; i++)
					{
						try
						{
							MSSansSerif_24_Font.MeasureString(priceChar[i].ToString());
							price += priceChar[i].ToString();
						}
						catch(Exception)
						{
							
						}
					}
				}
                Vip_Price_List.Add(price);
                Vip_Name_List.Add(product_1.Name);
				this.Vip_1_MenuEntry.IsVisible = true;
			}

			// Row two gets the same price formatting and glyph filtering.
			if (product_2 != null)
			{
                Item_List.Add(product_2);
				double price_f = product_2.Price;
				
				string price = "$" + price_f.ToString();
				price =  price.Replace(",", ".");
				char[] priceChar = price.ToCharArray();
				price = "";
				if (priceChar != null && priceChar.Length > 0)
				{
					for (int i = 0; i < priceChar.Length; i++)
					{
						try
						{
							MSSansSerif_24_Font.MeasureString(priceChar[i].ToString());
							price += priceChar[i].ToString();
						}
						catch(Exception)
						{
							
						}
					}
				}

				Vip_Price_List.Add(price);
                Vip_Name_List.Add(product_2.Name);
				this.Vip_2_MenuEntry.IsVisible = true;
			}		
			#endregion
		}
		public void MenuEntry_Sound()
		{
			AEMobile.Android.GameFramework.AudioManager.Current.PlaySoundEffect("button_click");
		}		
		/// <summary>
		/// Ignores an entry already in the list, so each entry is hit-tested and drawn once.
		/// </summary>
		public void AddMenuEntry(MenuEntry item)
		{
			if (!menuEntries.Contains(item))
			{
				menuEntries.Add(item);
			}
		}
		/// <summary>
		/// Resets the entry's state before removal so it does not keep a pressed or selected look
		/// if added again.
		/// </summary>
		public void RemoveMenuEntry(MenuEntry item)
		{
			if (menuEntries.Contains(item))
			{
				item.IntialMenuEntry();

				menuEntries.Remove(item);
			}
		}
		/// <summary>
		/// Marks the entry at this index of menuEntries as selected; subclasses can override both
		/// hooks.
		/// </summary>
		protected virtual void OnSelectEntry(int entryIndex)
		{
			menuEntries[entryIndex].isSelected = true;
		}
		protected virtual void OnReleaseEntry(int entryIndex)
		{
			menuEntries[entryIndex].isSelected = false;
		}
		#endregion
		
		#region HandleInput
		/// <summary>
		/// Runs base input handling first and returns its result unchanged; the touch handling
		/// below only changes entry state.
		/// </summary>
		public override bool HandleInput(InputState input)
		{
			bool result_stop_base_gameScreen = false;
			result_stop_base_gameScreen = base.HandleInput(input);
			
			// Menu Entry
			TouchCollection touches = input.TouchState;
			foreach (TouchLocation tl in touches)
			{
				// Converts the screen touch into layout coordinates so it can be tested against
				// the entries' HitBounds.
				Vector2 pos = Vector2.Transform(tl.Position, Matrix.Invert(this.TransformMatrix));
				
				Point point = new Point((int)pos.X, (int)pos.Y);
				
				switch (tl.State)
				{
				case TouchLocationState.Pressed:
					// Presses are ignored while a pop is shown; only the first visible,
					// non-disabled entry under the touch is pressed and the input is cleared so
					// nothing else reacts.
					if (!IsPop)
					{
						for (int i = 0; i < menuEntries.Count; i++)
						{
							MenuEntry menuEntry = menuEntries[i];
							if (menuEntry.IsVisible && menuEntry.Type !="Disable")
							{
								Rectangle bounds = menuEntry.HitBounds;
								if (bounds.Contains(point))
								{
									input.Clear();
									menuEntry.isPressed = true;
									MenuEntry_Sound();
									break;
								}
							}
						}
					}
					break;
					
				case TouchLocationState.Released:
					// A release selects an entry only if it was pressed and is not selected yet;
					// every other entry passed in the loop is reset, and entries after a selected
					// one are left untouched because of the break.
					for (int i = 0; i < menuEntries.Count; i++)
					{
						MenuEntry menuEntry = menuEntries[i];
						if (menuEntry.HitBounds.Contains(point))
						{
							if (!menuEntry.isSelected 
							    && menuEntry.isPressed)
							{
								input.Clear();
								OnSelectEntry(i);
								break;
							}
							menuEntry.IntialMenuEntry();
						}
						else
						{
							menuEntry.IntialMenuEntry();
						}
					}
					break;
					
				default:
					break;
				}
			}			
			
			return result_stop_base_gameScreen;
		}
		#endregion 
		
		#region OnCancel
		/// <summary>
		/// The back key returns to the home screen when this screen was opened as a pop-up,
		/// otherwise to the social screen.
		/// </summary>
		protected void OnCancel(object sender, CancelEventArgs e)
		{
			if (IsScreenPopUp) {
				Navigate (new HomeScreen ());
			}
			else {
				Navigate (new SocialScreen ());
			}
		}
		#endregion

		#region MenuEntry Selected
		/// <summary>
		/// Records the first offer as the choice and swaps tick textures so only this row shows
		/// ticked.
		/// </summary>
		void Vip_1_MenuEntry_Selected(object sender, EventArgs e)
		{
			Vip_Buy_Select = "Vip_1";
			Vip_1_MenuEntry.Texture_Item = Select_Tick_On;
			Vip_2_MenuEntry.Texture_Item = Select_Tick;
		}
		void Vip_2_MenuEntry_Selected(object sender, EventArgs e)
		{
			Vip_Buy_Select = "Vip_2";
			Vip_1_MenuEntry.Texture_Item = Select_Tick;
			Vip_2_MenuEntry.Texture_Item = Select_Tick_On;
		}

		/// <summary>
		/// Without a ticked offer an alert is queued for Update to show; otherwise the purchase
		/// goes to the activity only when in-app purchases are supported, and nothing happens when
		/// they are not.
		/// </summary>
		void Vip_Buy_MenuEntry_Selected(object sender, EventArgs e)
		{
			if (Vip_Buy_Select != "Vip_1" && Vip_Buy_Select != "Vip_2")
			{
				ShowMessage_Title = "Alert";
				ShowMessage_Content = "Please select a pay method first.";
				return;
			}

            if (((SlotsActivity)Game.Activity).inAppsSupported)
            {
                if (Vip_Buy_Select == "Vip_1")
                {
                    ((SlotsActivity)Game.Activity).buyItem(productOneMonthName);
                }
                else if (Vip_Buy_Select == "Vip_2")
                {
                    ((SlotsActivity)Game.Activity).buyItem(productSixMonthName);
                }
            }
		}
		#endregion

		#region IAP event
		/// <summary>
		/// On a completed checkout sets both VIP flags and appends the order id and the amount of
		/// the first goods entry to the shared success list, creating it on first use; an empty
		/// GoodsList throws here.
		/// </summary>
		public void IAPPaymentScreen_CheckOut_Complete(Exception inException, PurchasedProperty property)
		{
			int gameChipData = (int)property.GoodsList[0].Amount;
			Config.IAP_Buy_VIP = true;
			Config.IAP_Buy_VIP_ToUseVIP = true;

			IAP_Sucess_Property IAP_Sucess_Property_Item = new IAP_Sucess_Property();
			IAP_Sucess_Property_Item.ID = property.Order;
			IAP_Sucess_Property_Item.Amount = gameChipData;
			if(Config.IAP_Buy_VIP_Sucess_List == null)
			{Config.IAP_Buy_VIP_Sucess_List = new List<IAP_Sucess_Property>();}
			Config.IAP_Buy_VIP_Sucess_List.Add(IAP_Sucess_Property_Item);
		}

		/// <summary>
		/// Does the same as IAPPaymentScreen_CheckOut_Complete.
		/// </summary>
		public void IAPPaymentScreen_CheckOut_Complete1(Exception inException, PurchasedProperty property)
		{
			int gameChipData = (int)property.GoodsList[0].Amount;
			Config.IAP_Buy_VIP = true;
			Config.IAP_Buy_VIP_ToUseVIP = true;

			IAP_Sucess_Property IAP_Sucess_Property_Item = new IAP_Sucess_Property();
			IAP_Sucess_Property_Item.ID = property.Order;
			IAP_Sucess_Property_Item.Amount = gameChipData;
			if(Config.IAP_Buy_VIP_Sucess_List == null)
			{Config.IAP_Buy_VIP_Sucess_List = new List<IAP_Sucess_Property>();}
			Config.IAP_Buy_VIP_Sucess_List.Add(IAP_Sucess_Property_Item);
		}
		#endregion

		#region Private Method
		/// <summary>
		/// Hides any pop, stops the loading state and its timer and empties the pop entries.
		/// </summary>
		public void IntialPop()
		{
			IsPop = false;
			IsPop_Loading = false;
			IsPop_Loading_Delay = 0;
			
			menuEntries_Pop.Clear();
		}
		/// <summary>
		/// Starts the loading pop from a clean state, so a timer left from an earlier load does not
		/// carry over.
		/// </summary>
		public void LoadingPop()
		{
			IntialPop();
			
			IsPop = true;
			IsPop_Loading = true;
			IsPop_Loading_Delay = 0;
		}
		#endregion
		
		#region Update
		/// <summary>
		/// Refreshes the offers when requested, updates all entries and turns a queued message into
		/// an Android alert once, skipping it while the Guide is shown.
		/// </summary>
		public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
		{
			base.Update(elapsedTime, totalTime);

			if (IsRefresh
			    && GameClient.IsConnectedLogined )
			{
				IsRefresh = false;
				Vip_List_GetServer();
			}
		
			// Menu Entry
			for (int x = 0; x < menuEntries.Count; x++)
			{
				menuEntries[x].Update(elapsedTime, totalTime);
			}		
			// Pop
			for (int x = 0; x < menuEntries_Pop.Count; x++)
			{
				menuEntries_Pop[x].Update(elapsedTime, totalTime);
			}
			
			// xna message
			if (!String.IsNullOrEmpty(ShowMessage_Title)
			    && !Guide.IsVisible)
			{
				// The title and content are cleared right after Show, so the alert is not raised
				// again on the next frame.
				AlertDialog.Builder alert = new AlertDialog.Builder(Game.Activity);

				alert.SetTitle(ShowMessage_Title);
				alert.SetMessage(ShowMessage_Content);
				
				alert.SetPositiveButton("OK", OkClicked);

				alert.Show();
				

				ShowMessage_Title = "";
				ShowMessage_Content = "";
			}
		}
		
		/// <summary>
		/// The OK button only closes the dialog.
		/// </summary>
		void OkClicked(object sender, DialogClickEventArgs e)
		{
			
		}	
		#endregion
		
		#region Draw
		/// <summary>
		/// Draws the background, title, benefits list, offers, expiry line, entries and pop in
		/// separate batches, all in the 480 by 800 layout through Config.MatrixDisplay.
		/// </summary>
		public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
		{
			if (IsPop
			    && IsPop_Loading)
			{
				// Adds the millisecond part of the frame time; at about 16 ms a frame the 8600 ms
				// limit is passed after roughly 538 frames and the pop is closed even if no
				// product callback came.
				IsPop_Loading_Delay = IsPop_Loading_Delay + elapsedTime.Milliseconds;
				if (IsPop_Loading_Delay > 8600)
				{
					IntialPop();
				}
			}
			
			
			// Draw Back
			spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
			
			// Draw Background
			spriteBatch.Draw(Blank, new Vector2(480, 800) / 2, new Rectangle(0, 0, 480, 800), new Color(40, 43, 99, 255), 0, new Vector2(480, 800) / 2, Config.Scale, SpriteEffects.None, 0);
			// The title strip and crown icon start at the top-left and are scaled like the
			// background.
			spriteBatch.Draw(Title_bg, new Vector2(0, 0), new Rectangle(0, 0, Title_bg.Width, Title_bg.Height), new Color(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
			spriteBatch.Draw(ico_crown, new Vector2(12, 6), new Rectangle(0, 0, ico_crown.Width, ico_crown.Height), new Color(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

			// Title
			if (GameClient.IntialUserInfo.IsVip)
			{
				spriteBatch.DrawString(Arial_31_Font, "Extend Membership", new Vector2(76, 20), new Color(255, 255, 255, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
			}
			else
			{
				spriteBatch.DrawString(Arial_31_Font, "Become VIP", new Vector2(76, 20), new Color(255, 255, 255, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
			}

			spriteBatch.End();

			// Draw Back
			spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
			// Content
			{
				// Each benefit line sits 50 pixels below the previous one, with its text 22 pixels
				// right of and 4 below the number.
				Vector2 v = new Vector2(29, 132);
				spriteBatch.DrawString(MSSansSerif_24_Font, "Benefits of VIP", v, new Color(220, 186, 73, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);

				v = new Vector2(29, 186);
				spriteBatch.DrawString(MSSansSerif_20_BoldItalic_Font, "1", v, new Color(220, 186, 73, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
				spriteBatch.DrawString(MSSansSerif_20_Font, "Level accelerates to 110% of the speed", v + new Vector2(22, 4), new Color(255, 255, 255, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);

				v = v + new Vector2(-6, 50);
				spriteBatch.DrawString(MSSansSerif_20_BoldItalic_Font, "2", v, new Color(220, 186, 73, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
				spriteBatch.DrawString(MSSansSerif_20_Font, "Additional bonus payoff", v + new Vector2(22, 4), new Color(255, 255, 255, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);

				v = v + new Vector2(0, 50);
				spriteBatch.DrawString(MSSansSerif_20_BoldItalic_Font, "3", v, new Color(220, 186, 73, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
				spriteBatch.DrawString(MSSansSerif_20_Font, "Banner ads removed in play screen", v + new Vector2(22, 4), new Color(255, 255, 255, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
				
				v = v + new Vector2(0, 50);
				spriteBatch.DrawString(MSSansSerif_20_BoldItalic_Font, "4", v, new Color(220, 186, 73, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
				spriteBatch.DrawString(MSSansSerif_20_Font, "VIP logo in play room", v + new Vector2(22, 4), new Color(255, 255, 255, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
			}

			// Draw Background of Select
			spriteBatch.Draw(Blank, new Vector2(0, 473), new Rectangle(0, 0, 480, 327), new Color(104, 86, 31, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

			// The select area background covers the lower part from y 473 down to the bottom of
			// the layout.
			spriteBatch.End();
			
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
			// Content
			if (Vip_Price_List != null && Vip_Price_List.Count == 2
			    && Vip_Name_List != null && Vip_Name_List.Count == 2)
			{
				// Row one text sits beside the first tick at y 490, and row two beside the second
				// at y 580.
				Vector2 v = new Vector2(80, 504);
				if (!string.IsNullOrEmpty(Vip_Price_List[0]))
				{
					spriteBatch.DrawString(MSSansSerif_24_Font, Vip_Price_List[0].ToString(), v, new Color(255, 198, 0, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
				}
				if (!string.IsNullOrEmpty(Vip_Name_List[0]))
				{
					// The name starts 2 pixels right of the measured price width, so it follows
					// the price however long it is.
					spriteBatch.DrawString(MSSansSerif_24_Font, Vip_Name_List[0].ToString(), v + new Vector2(MSSansSerif_24_Font.MeasureString(Vip_Price_List[0].ToString()).X + 2, 0), new Color(255, 255, 255, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
				}

				v = new Vector2(84, 594);
				if (!string.IsNullOrEmpty(Vip_Price_List[1]))
				{
					spriteBatch.DrawString(MSSansSerif_24_Font, Vip_Price_List[1].ToString(), v, new Color(255, 198, 0, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
				}
				if (!string.IsNullOrEmpty(Vip_Price_List[1]))
				{
					spriteBatch.DrawString(MSSansSerif_24_Font, Vip_Name_List[1].ToString(), v + new Vector2(MSSansSerif_24_Font.MeasureString(Vip_Price_List[1].ToString()).X + 2, 0), new Color(255, 255, 255, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
				}
			}
			if (GameClient.IntialUserInfo.IsVip)
			{
				Vector2 v = new Vector2(240, 658);

				// The expiry line is centred on x 240 by using half its measured size as the
				// origin.
				string content = "VIP will expire at " + GameClient.IntialUserInfo.IsVip_Date_End.ToString("yyyy-MM-dd HH:mm");

				spriteBatch.DrawString(MSSansSerif_20_Font, content, v, new Color(255, 255, 255, 255), 0, MSSansSerif_20_Font.MeasureString(content)/2, 1, SpriteEffects.None, 1);
			}

			spriteBatch.End();

			// Draw MenuEntry	
			spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
			// Entries draw in list order after the page content, so they appear on top of it.
			for (int x = 0; x < menuEntries.Count; x++)
			{
				MenuEntry menuEntry = menuEntries[x];
				
				menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
			}		
			spriteBatch.End();
			// PopShow
			if (IsPop)
			{
				spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
				
				if (IsPop_Loading)
				{
					// Advances the spinner one frame after more than 100 ms, cycling through
					// frames 0 to 7.
					isPop_Loading_loading_delay = isPop_Loading_loading_delay + elapsedTime.Milliseconds;
					if (isPop_Loading_loading_delay > 100)
					{
						isPop_Loading_loading_delay = 0;
						isPop_Loading_loading_index++;
						if (isPop_Loading_loading_index > 7)
						{
							isPop_Loading_loading_index = 0;
						}
					}
					
					// Cuts frame n out of an eight-frame strip; for a strip 640 wide each frame is
					// 80 wide and frame 3 starts at x 240.
					spriteBatch.Draw(bg_pop_loading, new Vector2(204, 560), new Rectangle(Convert.ToInt32(bg_pop_loading.Width / 8f * isPop_Loading_loading_index), 0, (int)bg_pop_loading.Width/8, bg_pop_loading.Height), Color.White, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
				}
				
				for (int x = 0; x < menuEntries_Pop.Count; x++)
				{
					MenuEntry menuEntry = menuEntries_Pop[x];
					
					menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
				}
				
				spriteBatch.End();
			}
			
			// The base screen is drawn last, above everything drawn here.
			base.Draw(spriteBatch, elapsedTime, totalTime);
		}
		#endregion
	}
}
