/*
 * Trial-mode purchase menu that offers to play again or to open the Marketplace. Each Update
 * enables and relabels the purchase entry according to whether the controlling player is signed in
 * to Xbox Live with purchase rights. The screen closes itself once the game is no longer in trial
 * mode.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Shadow_Thief
{
	/// <summary>
	/// The Buy game screen!! 
	/// </summary>
	class BuyGameScreen : MenuScreen
	{
		private MenuEntry buyGameEntry;
		private bool marketPlaceWasShown;
		private string signInText;
		private string marketText;

		public BuyGameScreen() : base("PurchaseGame")
		{
			// Starts true so Update does not open the Marketplace by itself; it only becomes false
			// when a show attempt finds the Guide already visible.
			marketPlaceWasShown = true;

			signInText = "Sign in to Xbox Live to Purchase";
			marketText = "Go To Marketplace";

			// Create our menu entries.
			MenuEntry playAgainGameEntry = new MenuEntry("Play Again");

			if (this.CanBuyGame(GameOptions.PlayerController)) buyGameEntry = new MenuEntry(marketText);
			else
			{
				buyGameEntry = new MenuEntry(signInText);
				buyGameEntry.IsDisabled = true;
			}

			playAgainGameEntry.Selected += OnCancel;
			buyGameEntry.Selected += GoToMarket;

			MenuEntries.Add(playAgainGameEntry);
			MenuEntries.Add(buyGameEntry);

			PicturePath = "AdvertizeText";
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
		}

		protected override void OnCancel(PlayerIndex index)
		{
			// With a gamertag, trial stats are wiped and the buy prompt switched off before
			// leaving; with none the screen just exits.
			if (GameOptions.Gamertag != null)
			{
				if (Guide.IsTrialMode) GameOptions.StatsTracker.ResetPlayerData(GameOptions.Gamertag);
				GameOptions.ShowBuyGame = false;
			}

			ExitScreen();
		}

		protected void GoToMarket(object sender, PlayerIndexEventArgs args)
		{
			this.GoToMarket(args.PlayerIndex);
		}

		protected void GoToMarket(PlayerIndex index)
		{
			if (this.CanBuyGame(index) && !Guide.IsVisible)
			{
				try
				{
					Guide.ShowMarketplace(index);
					marketPlaceWasShown = true;
				}
				catch (GuideAlreadyVisibleException)
				{
					// Update sees this flag and calls GoToMarket again every frame until the
					// Marketplace opens.
					marketPlaceWasShown = false;
				}
			}
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			if (!marketPlaceWasShown)
			{
				GoToMarket(GameOptions.PlayerController);
			}

			// Comparing the label text makes each switch happen once per change in sign-in state,
			// not on every frame.
			if (this.CanBuyGame(GameOptions.PlayerController) && buyGameEntry.Text == signInText)
			{
				buyGameEntry.IsDisabled = false;
				buyGameEntry.Text = marketText;
			}
			else if (!this.CanBuyGame(GameOptions.PlayerController) && buyGameEntry.Text == marketText)
			{
				buyGameEntry.IsDisabled = true;
				buyGameEntry.Text = signInText;
			}

			if (!Guide.IsTrialMode)
				this.ExitScreen();

			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}

		public bool CanBuyGame(PlayerIndex player)
		{
			var signedInGamer = Gamer.SignedInGamers[player];

			// An index with nobody signed in counts as unable to buy.
			if (signedInGamer == null) return false;
			if (!signedInGamer.IsSignedInToLive) return false;

			return signedInGamer.Privileges.AllowPurchaseContent;
		}
	}
}
