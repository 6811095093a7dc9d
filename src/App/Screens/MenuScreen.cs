/*
 * Hosts the main menu and its submenus. A dictionary holds one menu object per MenuId, and current
 * points at the active one, which receives keyboard, gamepad and mouse input each Update. Overlays
 * take priority in this order: a modal message, then the confirm delay, then a popup such as help,
 * passcode entry or hero selection, and only then the menu. Choosing a button starts a short delay
 * during which input is ignored and the burger animation plays; the selected item is activated
 * afterwards. Popup callbacks chain passcode entry into hero selection and then into the engine's
 * game start calls.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Game;

namespace App.Screens
{
  internal class MenuScreen : ScreenBase
  {
		#region Static Fields
		
		/// <summary>
		/// Anchor for the menu layout. It is set in the constructor and then used to place the hint
		/// label and the mouse click frame.
		/// </summary>
		public static Point StartPosition;

		#endregion
    #region Instance Fields

    private MenuBase current;
    private Dictionary<MenuId, MenuBase> menu;
    private IPopup popup;
    private Rectangle frame;
    private Texture2D background;
    private SpriteSheet burger;
    /// <summary>
    /// Created only in LoadContent, so it is null until loading finishes.
    /// </summary>
    private SelectionCursor skyGamepad;
    /// <summary>
    /// Created with no callback; Update polls IsRunning to notice when the delay ends and then
    /// activates the selected button.
    /// </summary>
    private Timer delay;
    private TextLabel hint;
    private MessageDialog message;
    private Texture2D scooby;
    private Texture2D shaggy;

    /// <summary>
    /// Starting level for single-player and co-op games; it is 1 unless a passcode chose another.
    /// </summary>
    private int level;

    private bool firstFrame;

    #endregion
    #region Constructors

    public MenuScreen(GameEngine engine) : base(engine)
    {
      Name = "menu";

      StartPosition = new Point(517, 188);

      menu = new Dictionary<MenuId, MenuBase>();

      menu[MenuId.Main]      = new MainMenu(engine, this);
      menu[MenuId.Play]      = new ModeMenu(engine, this);
      menu[MenuId.Settings]  = new SettingsMenu(engine, this);
      menu[MenuId.Video]     = new VideoMenu(engine, this);
      menu[MenuId.Sound]     = new SoundMenu(engine, this);
      menu[MenuId.Controls]  = new ControlsMenu(engine, this);
      menu[MenuId.Keyboard]  = new KeyboardPlayerMenu(engine, this);
      menu[MenuId.Keyboard1] = new KeyboardP1Menu(engine, this);
      menu[MenuId.Keyboard2] = new KeyboardP2Menu(engine, this);
      menu[MenuId.Gamepad]   = new MoveControlsMenu(engine, this);

      // The width reduces to StartPosition.X + MenuItem.Width - 475; with X at 517 that is 42 +
      // MenuItem.Width. The top is 188 + 198 - 1 = 385.
      hint = new TextLabel("", new Point(475, StartPosition.Y + 198 - 1), new Point(WindowManager.Width - (WindowManager.Width - (StartPosition.X + MenuItem.Width)) - 475, 71));

      delay = new Timer(Program.FPS / 5, null);

      // Settings are copied into the widgets before the first menu is shown.
      ApplySettings();

      // useSpecial must stay false here, because skyGamepad is created only later, in LoadContent.
      SwitchMenu(MenuId.Main, false);

      level = 1;

      firstFrame = true;
    }

    #endregion

    public void ShowGameHint()
    {
      message = new MessageDialog("Game hint",
                       "Yikes! The freaky fairground is\n" +
                       "crawling with creeps.\n" +
                       "Bump the baddies from below to\n" +
                       "knock them on their ears.\n" +
                       "Then boot them off the fairground.\n" +
                       "\n" +
                       "Controls:\n" +
                       "LEFT/RIGHT: Move left/right\n" +
                       "UP or SELECT: Jump\n",
                       closeMessage);

      message.SetBounds(174, 65, 354, 349);
    }

    public void SetPopup(IPopup screen)
    {
      popup = screen;
    }

    /// <summary>
    /// Every MenuId value has an entry in the dictionary, so the lookup cannot miss. Showing the
    /// cursor needs LoadContent to have run first.
    /// </summary>
    public void SwitchMenu(MenuId screen, bool useSpecial = false)
    {
      current = menu[screen];

      if (useSpecial)
        skyGamepad.Show();
    }

    /// <summary>
    /// Pushes stored settings into the matching menu widgets, then starts or stops music. The Music
    /// enum value doubles as the choice index.
    /// </summary>
    public void ApplySettings()
    {
      menu[MenuId.Video].GetItem<CheckBoxItem>(MenuLabel.Fullscreen).SetChecked(SettingsManager.Fullscreen);

      menu[MenuId.Sound].GetItem<SliderItem>(MenuLabel.Volume).SetValue(SettingsManager.VolumePercent);

      menu[MenuId.Sound].GetItem<ChoiceItem>(MenuLabel.Music).SetSelectedIndex((int)SettingsManager.Music);

      menu[MenuId.Keyboard1].GetItem<KeyBindingItem>(MenuLabel.KeyP1_Up).SetCurrentKey(SettingsManager.keyboard[ControlAction.P1_Up]);
      menu[MenuId.Keyboard1].GetItem<KeyBindingItem>(MenuLabel.KeyP1_Down).SetCurrentKey(SettingsManager.keyboard[ControlAction.P1_Down]);
      menu[MenuId.Keyboard1].GetItem<KeyBindingItem>(MenuLabel.KeyP1_Left).SetCurrentKey(SettingsManager.keyboard[ControlAction.P1_Left]);
      menu[MenuId.Keyboard1].GetItem<KeyBindingItem>(MenuLabel.KeyP1_Right).SetCurrentKey(SettingsManager.keyboard[ControlAction.P1_Right]);

      menu[MenuId.Keyboard2].GetItem<KeyBindingItem>(MenuLabel.KeyP2_Up).SetCurrentKey(SettingsManager.keyboard[ControlAction.P2_Up]);
      menu[MenuId.Keyboard2].GetItem<KeyBindingItem>(MenuLabel.KeyP2_Down).SetCurrentKey(SettingsManager.keyboard[ControlAction.P2_Down]);
      menu[MenuId.Keyboard2].GetItem<KeyBindingItem>(MenuLabel.KeyP2_Left).SetCurrentKey(SettingsManager.keyboard[ControlAction.P2_Left]);
      menu[MenuId.Keyboard2].GetItem<KeyBindingItem>(MenuLabel.KeyP2_Right).SetCurrentKey(SettingsManager.keyboard[ControlAction.P2_Right]);

      menu[MenuId.Gamepad].GetItem<ChoiceItem>(MenuLabel.BtnMove1).SetSelectedIndex(InputManager.Gamepad.GetGpIndex(SettingsManager.gamepad[ControlAction.P1_Move]));
      menu[MenuId.Gamepad].GetItem<ChoiceItem>(MenuLabel.BtnMove2).SetSelectedIndex(InputManager.Gamepad.GetGpIndex(SettingsManager.gamepad[ControlAction.P2_Move]));

      if (SettingsManager.Music == BackgroundMode.Off)
        SoundManager.StopMusic();
      else
        SoundManager.PlayMusic();
    }

    #region ScreenBase members

    protected override void LoadContent()
    {
      background = ContentLoader.Load<Texture2D>("Textures/Menu/Background", false);

      burger = new SpriteSheet("Textures/Burger/Burger", 4, 1, 0.5f);

      frame = new Rectangle(StartPosition.X - 25, StartPosition.Y - 25, 180, 248);

      skyGamepad = new SelectionCursor(ContentLoader.Load<Texture2D>("Textures/Menu/SkyGamepad", false));

      scooby = ContentLoader.Load<Texture2D>("Textures/Hero/Scooby/Portrait", false);
      shaggy = ContentLoader.Load<Texture2D>("Textures/Hero/Shaggy/Portrait", false);

      SoundManager.StartMusic();

      base.LoadContent();
    }

    /// <summary>
    /// Each branch that returns early blocks everything after it, so an open message or a running
    /// delay swallows the frame's input.
    /// </summary>
    public override void Update()
    {
      if (!engine.IsActive)
        return;

      if (message != null)
      {
        message.Update();
        return;
      }

      // Runs once, on the first update that gets past the message check.
      if (firstFrame)
      {
        firstFrame = false;

        current.SelectIndex(0);

        hint.SetText("Use UP and DOWN\nto choose, SELECT\nto confirm.");
      }

      if (delay.IsRunning)
      {
        delay.Tick();
        // The Tick just ended the delay: reset the burger animation and run the button that was
        // chosen when the delay began.
        if (!delay.IsRunning)
        {
          burger.Reset();
          current.ActivateSelected();
        }
        return;
      }

      if (popup != null)
      {
        popup.Update();

        if (popup.IsFinished())
        {
          popup = null;
          return;
        }
      }
      else
      {
        if (InputManager.IsHelpPressed())
          SetPopup((IPopup)engine.Help);

        // Back on the main menu quits the game; on submenus it reaches SelectBackAndActivate
        // below.
        if (current == menu[MenuId.Main] && InputManager.IsBackPressed())
        {
          engine.Quit();
          return;
        }

        if (InputManager.IsFullscreenToggle())
          (menu[MenuId.Video] as VideoMenu).ToggleFullscreen();

        burger.PingPong();

        if (current == menu[MenuId.Keyboard1] || current == menu[MenuId.Keyboard2] || current == menu[MenuId.Gamepad])
          skyGamepad.SetTarget(current.GetSelectedId());

        if (InputManager.Mouse.IsButtonPressed(MouseButton.Left) && InputManager.Mouse.IsOver(frame))
        {
          current.SelectAtMouse();
          if (current.IsSelectedButton())
            delay.Start();
          else
            current.ActivateSelected();
        }
        else
        if (InputManager.IsBackPressed())
          current.SelectBackAndActivate();
        else
        if (InputManager.IsConfirmPressed(false))
        {
          if (current.IsSelectedButton())
            delay.Start();
          else
            current.ActivateSelected();
        }
        // This is not chained to the branches above, so an up or down press is still handled in a
        // frame that also confirmed.
        if (InputManager.IsDownPressed(false))
          current.SelectNext();
        if (InputManager.IsUpPressed(false))
          current.SelectPrevious();

        // After deselection, any new key or gamepad press re-selects the first item instead of
        // acting on it.
        if (current.IsNothingSelected())
          if (InputManager.Keyboard.HasAnyKeyDown() || InputManager.Gamepad.HasNewPress())
            current.SelectIndex(0);

        // A right click outside the frame clears the selection by using index -1.
        if (InputManager.Mouse.IsButtonPressed(MouseButton.Right))
        {
          if (InputManager.Mouse.IsOver(frame))
            current.SelectAtMouse();
          else
            current.SelectIndex(-1);
        }

        if (InputManager.IsRightPressed())
          current.HandleLeft();

        if (InputManager.IsLeftPressed())
          current.HandleRight();
      }
    }

    /// <summary>
    /// Drawn back to front, so the popup and the message come last and cover the menu.
    /// </summary>
    public override void Draw()
    {
      GraphicsDevice.SetRenderTarget(this);
      GraphicsDevice.Clear(Color.Black);

      spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null);

      SpriteBatchExtensions.DrawSprite(spriteBatch, background, null, SpriteEffects.None, null, null, 1f, 0f);

      hint.Draw(spriteBatch);

      current.DrawItems(spriteBatch, burger.CurrentFrame, delay.IsRunning);

      skyGamepad.Draw(spriteBatch, 90);

      if (popup != null)
        popup.Draw(spriteBatch);

      if (message != null)
        message.Draw(spriteBatch);

      spriteBatch.End();
      GraphicsDevice.SetRenderTarget(null);
    }

    #endregion

    public void ShowPasscodeDialog()
    {
      SetPopup((IPopup)new PasscodePanel(MenuLabel.Passcode, OnPasscodeEntered));
    }

    /// <summary>
    /// Reads the chosen level from the passcode panel before that popup is replaced by hero
    /// selection. Any other popup falls back to level 1.
    /// </summary>
    public void OnPasscodeEntered()
    {
      if (popup is PasscodePanel)
        level = (popup as PasscodePanel).SelectedLevel();
      else
        level = 1;

      popup = new CharacterSelectPanel(MenuLabel.Hero, false, scooby, shaggy, setAndLoad);
    }

    public void ShowHeroSelectMulti()
    {
      // Versus play ignores level; co-op uses whatever level was last set, which is 1 by default.
      popup = new CharacterSelectPanel(MenuLabel.Hero, true, scooby, shaggy, setAndStartMulti);
    }

    public void ShowHeroSelectCoop()
    {
      popup = new CharacterSelectPanel(MenuLabel.Hero, true, scooby, shaggy, setAndStartCoop);
    }

    #region Actions

    private void closeMessage()
    {
      message = null;
    }

    #endregion
    #region Delegates

    /// <summary>
    /// Works only while popup is still the CharacterSelectPanel that invoked this callback;
    /// otherwise the as-cast yields null.
    /// </summary>
    private void setAndLoad()
    {
      engine.StartGame(level, (popup as CharacterSelectPanel).IsScoobySelected());
    }

    private void setAndStartMulti()
    {
      engine.StartMultiplayerGame((popup as CharacterSelectPanel).IsScoobySelected());
    }

    private void setAndStartCoop()
    {
      engine.StartCoopGame(level, (popup as CharacterSelectPanel).IsScoobySelected());
    }

    #endregion

    /// <summary>
    /// Saves settings before returning to the parent menu.
    /// </summary>
    public void GoBack()
    {
      SettingsManager.Save();

      current = menu[current.GetParentScreen()];
    }

    public void ResetSettings()
    {
      skyGamepad.Hide();

      RevertSettings();
    }

    /// <summary>
    /// Discards unsaved changes by reloading the stored settings and refreshing the widgets, then
    /// returns to the parent menu.
    /// </summary>
    public void RevertSettings()
    {
      SettingsManager.Load();

      ApplySettings();

      current = menu[current.GetParentScreen()];
    }
  }
}
