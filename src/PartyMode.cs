/*
 * Runs a menu screen where up to four local players set up a split-screen match: mission type,
 * map, starting count, vessel type, special weapon loadout, motherships, and joining in or picking
 * a team. Seven prebuilt missions and island-defence groups are created once on load; the shoulder
 * buttons and A presses change index fields, and SetUpDisplayOptions keeps the other controls in
 * step with the mission type. Controls marked userControl -1 are locked to fixed values and drawn
 * at half alpha. Pressing start calls SetUpMissionAndRun, which edits the chosen prebuilt Mission
 * in place and hands it to the object store. If fewer than two sides take part, it shows a confirm
 * panel instead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace adrift
{
	public class PartyMode:MenuScreen
	{		
		/// <summary>
		/// Button images for the seven mission types. SetUpDisplayOptions and SetUpMissionAndRun
		/// treat indices 0-1 as death, 2-3 as money (1 and 3 being the team variants), 4 as horde,
		/// 5 as king of the hill and 6 as capture the flag.
		/// </summary>
		private Texture2D[] missionType;
		private Vector2[] mtSize;
		private Vector2 mtLocation;
		/// <summary>
		/// Index into missionType, cycled both ways by the bumpers and forward by A on control 0.
		/// </summary>
		private int mtCurrent;
		
		private Texture2D[] mapSelection;
		private Vector2[] msSize;
		private Vector2 msLocation;
		/// <summary>
		/// Index into mapSelection and also into mapTypeShow; SetUpMissionAndRun maps 0 to the
		/// empty map and 1-4 to an island map plus its defence group.
		/// </summary>
		private int msCurrent;
		/// <summary>
		/// Map choice saved when horde mode locks the map to 0, restored when leaving horde.
		/// </summary>
		private int msPrevious;
		
		/// <summary>
		/// Preview pictures, parallel to mapSelection, drawn for the current msCurrent.
		/// </summary>
		private Texture2D[] mapTypeShow;
		private Vector2 mtsSize;
		private Vector2 mtsLocation;
		
		private Texture2D[] vesselType;
		private Vector2[] vtSize;
		private Vector2 vtLocation;
		private int vtCurrent;
		private int vtPrevious;
		
		/// <summary>
		/// Vessel previews indexed [ynCurrent][vtCurrent]: row 0 holds the mothership variants
		/// shown when motherships are on, row 1 the plain boats.
		/// </summary>
		private Texture2D[][] vesselTypeShow;
		private Vector2 vtsSize;
		private Vector2 vtsLocation;
		
		/// <summary>
		/// Index 0 is yes, which makes SetUpMissionAndRun add a mothership per player; index 1 is
		/// no.
		/// </summary>
		private Texture2D[] yesNo;
		private Vector2 ynSize;
		private Vector2 ynLocation;
		private int ynCurrent;
		/// <summary>
		/// Yes/no value saved when modes 2-6 lock the choice, restored on returning to mode 0 or 1.
		/// </summary>
		private int ynPrevious;
		
		private Texture2D[] specialWeapons;
		private Vector2 swSize;
		private Vector2 swLocation;
		/// <summary>
		/// Loadout index 0..maxSW-1; 0 draws as none, any other value draws the class image plus
		/// this number and selects a case in SetSpecialWeaponsForGroup.
		/// </summary>
		private int swCurrent;
		private int swPrevious;
		private Vector2 swNumberLocation;
		
		/// <summary>
		/// Loadout previews: slot 0 is the empty image, slots 1-5 one picture per loadout.
		/// </summary>
		private Texture2D[] swShow;
		private Vector2 swsSize;
		private Vector2 swsLocation;
		
		/// <summary>
		/// Rows for players 2-4; array index i belongs to localUsers[i+1], while player 1 uses
		/// control 6.
		/// </summary>
		private Texture2D[] playerN;
		private Vector2 playerNSize;
		private Vector2[] playerNLocation;
		/// <summary>
		/// Three entries, offset by one from localUsers, as playerN is.
		/// </summary>
		private bool[] playerConnected;
		/// <summary>
		/// Four entries indexed like localUsers, so entry 0 is player 1 even though playerConnected
		/// has no slot for that player.
		/// </summary>
		private bool[] playerIsIn;
		
		private Texture2D[] inOut;
		private Vector2 inOutSize;
		private Vector2 inOutLocation;
		/// <summary>
		/// Pending retry flag for players 2-4, set when a join attempt opened the sign-in prompt,
		/// so the join is tried again after the prompt closes.
		/// </summary>
		private bool[] playerWantsIn;
		/// <summary>
		/// True shows the in/out toggle per player, false the team choice; SetUpDisplayOptions
		/// flips it for the team modes 1, 3 and 6 and converts between playerIsIn and selectedTeam.
		/// </summary>
		private bool inOutOrTeam;
		
		private Texture2D[] team;
		private Vector2 teamSize;
		private Vector2 teamLocation;
		/// <summary>
		/// Per-player team index: 0 means out and 1-4 pick a team, which becomes side value-1 in
		/// SetUpMissionAndRun.
		/// </summary>
		private int[] selectedTeam;
		
		private Texture2D playerIM;
		private Vector2 playerIMSize;
		private Vector2 playerIMLocation;
		
		private Vector2 numberSize;
		private Texture2D numberTexture;
		
		/// <summary>
		/// Starting count, cycled 1..5 by A on control 2 and written to each player group's first
		/// element.
		/// </summary>
		private int initial;
		private int initialPrevious;
		private Vector2 initialLocation;
				
		private IObjectStoreInterface objectStore;
		
		/// <summary>
		/// Mission that will be handed to the object store; SetUpMissionAndRun replaces it with one
		/// of the prebuilt missions below.
		/// </summary>
		private Mission currentMission;
		
		/// <summary>
		/// One mission object shared by modes 0-3; only its win condition, drop zone, map and
		/// trailing groups differ between them.
		/// </summary>
		private Mission deathMoneyMission;
		private Mission hordeSmall;
		private Mission kingOfTheHill;
		private Mission captureTheFlag;	

		/// <summary>
		/// One mothership group per player position, reused across starts and appended to the
		/// mission only when motherships are on.
		/// </summary>
		private GroupDefinition[] deathMoneyMotherships;
		
		/// <summary>
		/// Neutral turret groups, one per island map, appended after the fixed groups when that map
		/// is chosen.
		/// </summary>
		private GroupDefinition islandDefencesAden;
		private GroupDefinition islandDefencesGode;
		private GroupDefinition islandDefencesJijigga;
		private GroupDefinition islandDefencesPortKnox;
		
		private Texture2D moreStone;
		private Vector2 moreStoneSize;
		
		private Vector2 confirmStoneLocation;
			
		private Texture2D confirmButton;
		private Vector2 confirmButtonSize;
		private Vector2 confirmButtonLocation;
		
		private Texture2D confirmText;
		private Vector2 confirmTextSize;
		private Vector2 confirmTextLocation;
		
		private Vector2 confirmSelectOffset;
		/// <summary>
		/// While true, the confirm panel is drawn over the screen and AdditionalUpdate only waits
		/// for player 1 to press A.
		/// </summary>
		private bool confirmActive;
		
		/// <summary>
		/// Alpha multiplier for locked controls and their values.
		/// </summary>
		private const float hordeFade=0.5f;
		/// <summary>
		/// Number of loadout choices, sizing swShow and bounding swCurrent.
		/// </summary>
		private const int maxSW=6;
		
		public PartyMode()
		{	
		}
		
		public override void Initialize()
		{	
			onB=ActionType.goToPreviousMenu;
			
			stoneLocation=new Vector2(180,70);
			headLocation=new Vector2(120,560);
			
			headFilename="screens\\m_h_party_mode";
			
			defaultDraw=false;
			
			// Control order is significant; other code addresses them by index: 0 type, 1 map, 2
			// starting count, 3 vessel type, 4 special weapons, 5 mothership, 6 player 1, 7 start.
			controls.Add(new Button("screens\\b_type",stoneLocation,
									new Vector2(50,440),
									ActionType.nothing,0));
			controls.Add(new Button("screens\\b_map",stoneLocation,
									new Vector2(50,400),
									ActionType.nothing,0));
			controls.Add(new Button("screens\\b_vessel_no",stoneLocation,
									new Vector2(50,360),
									ActionType.nothing,0));
			controls.Add(new Button("screens\\b_vessel_type",stoneLocation,
									new Vector2(50,320),
									ActionType.nothing,0));						
			controls.Add(new Button("screens\\b_special_weapons",stoneLocation,
									new Vector2(50,280),
									ActionType.nothing,0));								
			controls.Add(new Button("screens\\b_mothership",stoneLocation,
									new Vector2(50,240),
									ActionType.nothing,0));

			// Index 6 is player 1's own row, next to which the in/out or team icon for
			// localUsers[0] is drawn.
			controls.Add(new Button("screens\\m_men_p1",stoneLocation,
									new Vector2(50,200),
									ActionType.nothing,0));
			// Index 7 starts the match through SetUpMissionAndRun.
			controls.Add(new Button("screens\\b_start_mission",stoneLocation,
									new Vector2(50,40),
									ActionType.nothing,0));
		}
		
		/// <summary>
		/// Loads every image, sets default choices and layout positions, gets the object store
		/// service and builds all missions, so it must run before the first update or draw.
		/// </summary>
		public override void AdditionalLoad(Game game)
		{			
			mtCurrent=0;
			int size=7;
			missionType=new Texture2D[size];
			mtSize=new Vector2[size];
			missionType[0]=menu.LoadImage("screens\\b_death");
			missionType[1]=menu.LoadImage("screens\\b_team_death");
			missionType[2]=menu.LoadImage("screens\\b_money");
			missionType[3]=menu.LoadImage("screens\\b_team_money");
			missionType[4]=menu.LoadImage("screens\\b_horde");
			missionType[5]=menu.LoadImage("screens\\b_king_hill");
			missionType[6]=menu.LoadImage("screens\\b_capture");
			// Sizes are the texture pixel size scaled by conversionRate, so the layout keeps its
			// proportions at other resolutions.
			for(int i=0;i<size;i++) mtSize[i]=new Vector2(missionType[i].Width,missionType[i].Height)*conversionRate;
			// Positions are given in layout units, scaled, then offset from the stone panel's
			// location.
			mtLocation=new Vector2(200,440)*conversionRate+stoneLocation;
			
			// Map choice starts at 1, the second map button.
			msCurrent=1;
			int sizem=5;
			mapSelection=new Texture2D[sizem];
			msSize=new Vector2[sizem];
			mapSelection[0]=menu.LoadImage("screens\\b_open_waters");
			mapSelection[1]=menu.LoadImage("screens\\b_aden_island");
			mapSelection[2]=menu.LoadImage("screens\\b_port_knox");
			mapSelection[3]=menu.LoadImage("screens\\b_jijigga_port");
			mapSelection[4]=menu.LoadImage("screens\\b_gode_port");
			for(int i=0;i<sizem;i++) msSize[i]=new Vector2(mapSelection[i].Width,mapSelection[i].Height)*conversionRate;
			msLocation=new Vector2(250,400)*conversionRate+stoneLocation;			

			// Same order as mapSelection, so msCurrent picks the matching preview.
			mapTypeShow=new Texture2D[5];
			mapTypeShow[0]=menu.LoadImage("screens\\pm_empty");
			mapTypeShow[1]=menu.LoadImage("screens\\pm_aden");
			mapTypeShow[2]=menu.LoadImage("screens\\pm_port_knox");
			mapTypeShow[3]=menu.LoadImage("screens\\pm_jijigga");
			mapTypeShow[4]=menu.LoadImage("screens\\pm_gode");
			mtsSize=new Vector2(mapTypeShow[0].Width,mapTypeShow[0].Height)*conversionRate;
			mtsLocation=new Vector2(980,550)*conversionRate;
			
			vtCurrent=0;
			vesselType=new Texture2D[5];
			vtSize=new Vector2[5];
			vesselType[0]=menu.LoadImage("screens\\b_barka");
			vesselType[1]=menu.LoadImage("screens\\b_cabin_five");
			vesselType[2]=menu.LoadImage("screens\\b_red_speed");
			vesselType[3]=menu.LoadImage("screens\\b_vss35_patrol");
			vesselType[4]=menu.LoadImage("screens\\b_mv113_tank");
			for(int i=0;i<vtSize.Length;i++) vtSize[i]=new Vector2(vesselType[i].Width,vesselType[i].Height)*conversionRate;
			vtLocation=new Vector2(250,320)*conversionRate+stoneLocation;
			
			// Row 0 uses the mothership images and row 1 the plain ones, matching yesNo index 0
			// (yes) and 1 (no).
			vesselTypeShow=new Texture2D[2][];
			vesselTypeShow[0]=new Texture2D[5];
			vesselTypeShow[1]=new Texture2D[5];
			vesselTypeShow[0][0]=menu.LoadImage("screens\\pbs_barka_ms");
			vesselTypeShow[0][1]=menu.LoadImage("screens\\pbs_cabin_5_ms");
			vesselTypeShow[0][2]=menu.LoadImage("screens\\pbs_red_speed_ms");
			vesselTypeShow[0][3]=menu.LoadImage("screens\\pbs_drunner_ms");
			vesselTypeShow[0][4]=menu.LoadImage("screens\\pbs_tank_ms");
			vesselTypeShow[1][0]=menu.LoadImage("screens\\pbs_barka");
			vesselTypeShow[1][1]=menu.LoadImage("screens\\pbs_cabin_5");
			vesselTypeShow[1][2]=menu.LoadImage("screens\\pbs_red_speed");
			vesselTypeShow[1][3]=menu.LoadImage("screens\\pbs_drunner");
			vesselTypeShow[1][4]=menu.LoadImage("screens\\pbs_tank");
			vtsSize=new Vector2(vesselTypeShow[0][0].Width,vesselTypeShow[0][0].Height)*conversionRate;
			vtsLocation=new Vector2(980,440)*conversionRate;
			
			ynCurrent=0;
			ynPrevious=0;
			// Mothership control starts unlocked; SetUpDisplayOptions tests this value to decide
			// whether it must save the choice before locking it.
			controls[5].userControl=0;
			yesNo=new Texture2D[2];
			yesNo[0]=menu.LoadImage("screens\\b_yes");
			yesNo[1]=menu.LoadImage("screens\\b_no");			
			ynSize=new Vector2(yesNo[0].Width,yesNo[0].Height)*conversionRate;
			ynLocation=new Vector2(250,240)*conversionRate+stoneLocation;
			
			// Default loadout is 2.
			swCurrent=2;
			specialWeapons=new Texture2D[2];
			specialWeapons[0]=menu.LoadImage("screens\\b_none");
			specialWeapons[1]=menu.LoadImage("screens\\b_class");					
			swSize=new Vector2(specialWeapons[0].Width,specialWeapons[0].Height)*conversionRate;
			swLocation=new Vector2(250,280)*conversionRate+stoneLocation;
			swNumberLocation=new Vector2(315,286)*conversionRate+stoneLocation;
			
			swShow=new Texture2D[maxSW];
			swShow[0]=menu.LoadImage("screens\\pm_empty");
			// Loads psw_1 to psw_5 into slots 1-5; slot 0 stays the empty picture for "none".
			for(int i=1;i<maxSW;i++) swShow[i]=menu.LoadImage("screens\\psw_"+i);						
			swsSize=new Vector2(swShow[0].Width,swShow[0].Height)*conversionRate;
			swsLocation=new Vector2(980,330)*conversionRate;
			
			playerN=new Texture2D[3];
			playerNLocation=new Vector2[3];
			playerConnected=new bool[3];
			playerIsIn=new bool[4];
			playerWantsIn=new bool[3];
			
			// Players 2-4 start disconnected, out and with no pending join; playerIsIn is shifted
			// by one because its slot 0 is player 1.
			for(int i=0;i<3;i++)
			{
				playerN[i]=menu.LoadImage("screens\\m_men_p"+(i+2));
				playerConnected[i]=false;
				playerIsIn[i+1]=false; // default false!
				playerWantsIn[i]=false;
			}
			playerNSize=new Vector2(playerN[0].Width,playerN[0].Height)*conversionRate;
			
			playerNLocation[0]=new Vector2(50,160)*conversionRate+stoneLocation;
			playerNLocation[1]=new Vector2(50,120)*conversionRate+stoneLocation;
			playerNLocation[2]=new Vector2(50,80)*conversionRate+stoneLocation;
			
			playerIM=menu.LoadImage("screens\\b_im");
			playerIMSize=new Vector2(playerIM.Width,playerIM.Height);
			playerIMLocation=new Vector2(85,0)*conversionRate;
			
			inOut=new Texture2D[2];
			inOut[0]=menu.LoadImage("screens\\tn_out");
			inOut[1]=menu.LoadImage("screens\\tn_in");
			inOutSize=new Vector2(inOut[0].Width,inOut[0].Height)*conversionRate;
			inOutLocation=new Vector2(48,1)*conversionRate+playerIMLocation;
			
			team=new Texture2D[5];
			team[0]=menu.LoadImage("screens\\tn_out");
			team[1]=menu.LoadImage("screens\\tn_aden");
			team[2]=menu.LoadImage("screens\\tn_qalaafe");
			team[3]=menu.LoadImage("screens\\tn_jijigga");
			team[4]=menu.LoadImage("screens\\tn_gode");
			teamSize=new Vector2(team[0].Width,team[0].Height);
			teamLocation=new Vector2(48,1)*conversionRate+playerIMLocation;
			selectedTeam=new int[4];
			for(int i=0;i<4;i++) selectedTeam[i]=0;			
			// The zero-filled array is replaced by the menu's team choices, so the loop above has
			// no lasting effect once this returns.
			selectedTeam=menu.GetSelectedTeam();
			
			// Player 1 is always in and starts on team 1, so there is at least one participant.
			playerIsIn[0]=true;
			selectedTeam[0]=1;
			
			numberTexture=menu.LoadImage("screens\\m_numbers");
			// Size of one digit cell in the number strip used by DrawMenuNumber.
			numberSize=new Vector2(20,26)*conversionRate;
			
			initial=1;
			initialLocation=new Vector2(250,366)*conversionRate+stoneLocation;
	
	
			moreStone=menu.LoadImage("screens\\m_stone_240");
			moreStoneSize=new Vector2(moreStone.Width, moreStone.Height)*conversionRate;
			// Confirm panel stone, with its text and OK button placed relative to it.
			confirmStoneLocation=new Vector2(500,200)*conversionRate;
			
			confirmText=menu.LoadImage("screens\\b_one_player");
			confirmTextSize=new Vector2(confirmText.Width,confirmText.Height)*conversionRate;
			confirmTextLocation=new Vector2(50,120)*conversionRate+confirmStoneLocation;
			
			confirmButton=menu.LoadImage("screens\\b_ok");
			confirmButtonSize=new Vector2(confirmButton.Width,confirmButton.Height)*conversionRate;
			confirmButtonLocation=new Vector2(50,50)*conversionRate+confirmStoneLocation;
			
			confirmSelectOffset=new Vector2(-65,9)*conversionRate;
			confirmActive=false;	
			
			selectionLocationOffset=new Vector2(-65,7)*conversionRate;
			
			currentWordImage=3;
			wordImageLocation[3]=new Vector2(160,120);
			
			// Object store from the game's service container; it supplies the mission on show and
			// receives the finished mission on start.
			objectStore=(IObjectStoreInterface)
					game.Services.GetService(typeof(IObjectStoreInterface));
			
			// Build the prebuilt missions last, after all choices have their defaults.
			CreateMissions();			
		}
		
		/// <summary>
		/// Draws the panel, the previews for the current choices, the controls with their current
		/// values, the remote players' rows and, when active, the confirm panel on top.
		/// </summary>
		public override void AdditionalDraw()
		{			
			draw2d.DrawImage(stone,stoneLocation,stoneSize,fadeInAlpha);
			draw2d.DrawImage(head,headLocation,headSize,fadeInAlpha);			
			
			// ynCurrent chooses the mothership or plain preview, vtCurrent the vessel.
			draw2d.DrawImage(vesselTypeShow[ynCurrent][vtCurrent],vtsLocation,vtsSize,fadeInAlpha);
			draw2d.DrawImage(swShow[swCurrent],swsLocation,swsSize,fadeInAlpha);
			draw2d.DrawImage(mapTypeShow[msCurrent],mtsLocation,mtsSize,fadeInAlpha);					
			
			for(int i=0;i<controls.Count;i++)
			{
				// The selection marker is hidden while the confirm panel is up, since that panel
				// draws its own.
				if(!confirmActive)
					if(i==currentControl)
						draw2d.DrawImage(selection,
						                 controls[i].location+selectionLocationOffset,
						                 selectionSize,
						                 selectionFade*fadeInAlpha);
				// Locked controls are drawn at half alpha (0.5 × fadeInAlpha).
				if(controls[i].userControl==-1)
					controls[i].Draw(draw2d,fadeInAlpha*hordeFade);
				else
					controls[i].Draw(draw2d,fadeInAlpha);
			}
			draw2d.DrawImage(selectBack,selectBackLocation,selectBackSize,fadeInAlpha);
			
			// Only connected players 2-4 get a row, an icon and either their in/out state or their
			// team badge; i is offset by one against playerIsIn and selectedTeam.
			for(int i=0;i<3;i++)
			{
				if(playerConnected[i])
				{
					draw2d.DrawImage(playerN[i],playerNLocation[i],playerNSize,fadeInAlpha);					
				
					draw2d.DrawImage(	playerIM,
									playerIMLocation+playerNLocation[i],
									playerIMSize,
									fadeInAlpha);
				
					// Which badge is shown follows inOutOrTeam; in team mode selectedTeam value 0
					// shows the out image stored in team[0].
					if(inOutOrTeam)
					{
						if(playerIsIn[i+1])
							draw2d.DrawImage(inOut[1],
									inOutLocation+playerNLocation[i],
									inOutSize,
									fadeInAlpha);
						else						
							draw2d.DrawImage(inOut[0],
									inOutLocation+playerNLocation[i],
									inOutSize,
									fadeInAlpha);						
					}
					else
						draw2d.DrawImage(team[selectedTeam[i+1]],
									teamLocation+playerNLocation[i],
									inOutSize,
									fadeInAlpha);		
				}
			}
			
			// Player 1's icon and state hang off control 6 instead of a playerNLocation entry.
			draw2d.DrawImage(	playerIM,
							playerIMLocation+controls[6].location,
							playerIMSize,
							fadeInAlpha);
			
			if(inOutOrTeam)
			{
				if(playerIsIn[0])
					draw2d.DrawImage(inOut[1],
							inOutLocation+controls[6].location,
							inOutSize,
							fadeInAlpha);
				else
					draw2d.DrawImage(inOut[0],
							inOutLocation+controls[6].location,
							inOutSize,
							fadeInAlpha);
			}
			else
				draw2d.DrawImage(team[selectedTeam[0]],
								teamLocation+controls[6].location,
								inOutSize,
								fadeInAlpha);
			
			// The mission type value is never locked, so it is always drawn at full fade-in alpha.
			draw2d.DrawImage(missionType[mtCurrent],mtLocation,mtSize[mtCurrent],fadeInAlpha);
			
			if(controls[1].userControl==-1)
				draw2d.DrawImage(mapSelection[msCurrent],msLocation,msSize[msCurrent],fadeInAlpha*hordeFade);
			else
				draw2d.DrawImage(mapSelection[msCurrent],msLocation,msSize[msCurrent],fadeInAlpha);
			
			if(controls[3].userControl==-1)
				draw2d.DrawImage(vesselType[vtCurrent],vtLocation,vtSize[vtCurrent],fadeInAlpha*hordeFade);
			else
				draw2d.DrawImage(vesselType[vtCurrent],vtLocation,vtSize[vtCurrent],fadeInAlpha);
			
			
			if(controls[5].userControl==-1)
				draw2d.DrawImage(yesNo[ynCurrent],ynLocation,ynSize,fadeInAlpha*hordeFade);
			else
				draw2d.DrawImage(yesNo[ynCurrent],ynLocation,ynSize,fadeInAlpha);
			
			// mod drops to hordeFade when the loadout control is locked, so both the label and its
			// number fade.
			float mod=1;
			if(controls[4].userControl==-1) mod=hordeFade;
			// Loadout 0 shows "none"; any other value shows the class label followed by its
			// number, e.g. swCurrent 3 draws the class image and the digit 3.
			if(swCurrent==0)
				draw2d.DrawImage(specialWeapons[0],swLocation,swSize,fadeInAlpha*mod);
			else
			{
				draw2d.DrawImage(specialWeapons[1],swLocation,swSize,fadeInAlpha*mod);
				draw2d.DrawMenuNumber(swCurrent,swNumberLocation,numberSize,numberTexture,fadeInAlpha*mod);
			}
						
			if(controls[2].userControl==-1)
				draw2d.DrawMenuNumber(initial,initialLocation,numberSize,numberTexture,fadeInAlpha*hordeFade);
			else
				draw2d.DrawMenuNumber(initial,initialLocation,numberSize,numberTexture,fadeInAlpha);
						
			// The confirm panel ignores fadeInAlpha and is drawn at full opacity over everything
			// else.
			if(confirmActive)
			{
				draw2d.DrawImage(moreStone,confirmStoneLocation,moreStoneSize);
				draw2d.DrawImage(confirmText,confirmTextLocation,confirmTextSize);
				draw2d.DrawImage(selection,confirmButtonLocation+confirmSelectOffset,
						selectionSize,selectionFade);
				draw2d.DrawImage(confirmButton,confirmButtonLocation,confirmButtonSize);				
			}
		}
		
		public override void AdditionalOnWaterDraw()
		{
		}
		
		/// <summary>
		/// Handles player joins and team changes for players 2-4, player 1's choices on the focused
		/// control, and the start request; it does nothing while the system guide is open.
		/// </summary>
		public override void AdditionalUpdate(GameTime gameTime)
		{	
			// While the guide (for example the sign-in prompt) is open, no input is read, so a
			// pending join is retried only after it closes.
			if(Guide.IsVisible) return; // guide is visible
			
			// In trial mode, mission types 1, 2, 3, 4 and 6 mark the start control with -1, which
			// makes it draw faded.
			if(Guide.IsTrialMode && (mtCurrent==1 || mtCurrent==2 || mtCurrent==3
		                             || mtCurrent==4 || mtCurrent==6))
				controls[7].userControl=-1;
			else
				controls[7].userControl=0;
			
			// With the confirm panel up, only player 1's A is read, and it closes the panel.
			if(confirmActive)
			{
				if(localUsers[0].PressedA())
				{
					confirmActive=false;
				}
			}
			else
			{
				for(int i=1;i<4;i++)
				{
					// Connection state is refreshed every frame from the local user list.
					playerConnected[i-1]=localUsers[i].active;
					
					// A player who disconnects while in is dropped and no longer marked as
					// playing.
					if(!playerConnected[i-1] && playerIsIn[i])
					{
						playerIsIn[i]=false;
						localUsers[i].playing=false;
					}
					
					// A pending playerWantsIn flag acts like a fresh press, which is how a join is
					// retried after the sign-in prompt.
					if(localUsers[i].PressedA()
					   || localUsers[i].PressedStart()
					   || playerWantsIn[i-1])
					{
						
						// In in/out mode each press toggles the player between in and out.
						if(inOutOrTeam)
						{
							playerIsIn[i]=!playerIsIn[i];
							localUsers[i].playing=playerIsIn[i];							
												
							// A profile is only needed when joining; it is taken from the
							// signed-in gamer on that player's controller.
							if(localUsers[i].playing && localUsers[i].profile==null)
							{
								localUsers[i].profile
									=Gamer.SignedInGamers[localUsers[i].controller];
								
								// No signed-in profile: the toggle is reverted and sign-in is
								// shown. The pending flag retries the toggle once the prompt has
								// closed; a retry that still finds no profile (the prompt was
								// cancelled) clears it instead of showing sign-in again.
								if(localUsers[i].profile==null)
								{
									playerIsIn[i]=!playerIsIn[i];
									localUsers[i].playing=playerIsIn[i];
									if(!playerWantsIn[i-1])
										Guide.ShowSignIn(4,false);
									playerWantsIn[i-1]=!playerWantsIn[i-1];
								}
								else
								{
			localUsers[i].profile.Presence.PresenceMode=
							GamerPresenceMode.TwoPlayerMenu;									
									playerWantsIn[i-1]=false;
								}
							}
						}
						else // team
						{
							// In team mode each press steps the team 0→1→2→3→4→0, where 0 is out.
							selectedTeam[i]++;
							if(!(selectedTeam[i]<team.Length)) selectedTeam[i]=0;
							
							// Joining any team needs a profile, taken the same way as in in/out
							// mode.
							if(selectedTeam[i]!=0 && localUsers[i].profile==null)
							{
								localUsers[i].profile
									=Gamer.SignedInGamers[localUsers[i].controller];
								
								// Without a profile the player goes back to out and sign-in is
								// shown, with no pending retry in this mode.
								if(localUsers[i].profile==null)
								{
									selectedTeam[i]=0;
									Guide.ShowSignIn(4,false);
								}
								else
									localUsers[i].profile.Presence.PresenceMode=
									GamerPresenceMode.TwoPlayerMenu;
							}
						}
					}
				}
				
				
				// Player 1 can only switch in, never out, in in/out mode.
				if(currentControl==6 && localUsers[0].PressedA())
				{	
					if(inOutOrTeam)
					{
						playerIsIn[0]=true;
						localUsers[0].playing=playerIsIn[0];
					}
					else
					{
						selectedTeam[0]++;
						// Player 1's team wraps to 1 rather than 0, so player 1 always stays on a
						// team.
						if(!(selectedTeam[0]<team.Length)) selectedTeam[0]=1;
					}
				}
				
				// Each bumper press steps the mission type with wrap-around, plays the menu sound
				// and re-applies the locks for the new type.
				if(localUsers[0].PressedRightBumper())
				{
					mtCurrent++;
					if(!(mtCurrent<mtSize.Length)) mtCurrent=0;					
					SetUpDisplayOptions();
					sounds.PlayMenuEffect();
				}
	
				if(localUsers[0].PressedLeftBumper())
				{
					mtCurrent--;
					if(mtCurrent<0) mtCurrent=mtSize.Length-1;
					SetUpDisplayOptions();
					sounds.PlayMenuEffect();
				}
				
				// A on the type control steps forward like the right bumper but without the sound.
				if(currentControl==0 && localUsers[0].PressedA())
				{
					mtCurrent++;
					if(!(mtCurrent<mtSize.Length)) mtCurrent=0;					
					SetUpDisplayOptions();
				}
				
				// The map, starting count, vessel, loadout and mothership values each step forward
				// on A and wrap; the starting count runs 1..5.
				if(currentControl==1 && localUsers[0].PressedA())
				{
					msCurrent++;
					if(!(msCurrent<msSize.Length)) msCurrent=0;
				}
				
				if(currentControl==2 && localUsers[0].PressedA())
				{
					initial++;
					if(initial > 5) initial=1;
				}
				
				if(currentControl==3 && localUsers[0].PressedA())
				{
					vtCurrent++;
					if(!(vtCurrent<vtSize.Length)) vtCurrent=0;
				}
				
				if(currentControl==4 && localUsers[0].PressedA())
				{
					swCurrent++;
					if(!(swCurrent<maxSW)) swCurrent=0;
				}
				
				if(currentControl==5 && localUsers[0].PressedA())
				{
					ynCurrent++;
					if(!(ynCurrent<yesNo.Length)) ynCurrent=0;
				}
				
				// Start builds and launches the mission, or raises the confirm panel.
				if(currentControl==7 && localUsers[0].PressedA())
				{	
					SetUpMissionAndRun();
				}
			}
		}
			
		/// <summary>
		/// Sets menu presence for every active player with a profile, fetches the stored
		/// multiplayer mission and re-applies the locks for the current mission type.
		/// </summary>
		public override void AdditionalOnShow(GameTime gameTime)
		{	
			for(int i=0;i<4;i++)			
				if(localUsers[i].active && localUsers[i].profile!=null)
			localUsers[i].profile.Presence.PresenceMode=
				GamerPresenceMode.TwoPlayerMenu;
			
			currentMission=objectStore.GetMission(Config.MultiplayerMission);
			// Also brings inOutOrTeam in line with the current mission type before the first
			// frame.
			SetUpDisplayOptions();
		}
		
		
		/// <summary>
		/// Builds every mission and defence group used by SetUpMissionAndRun.
		/// </summary>
		public void CreateMissions()
		{
			deathMoneyMission=new Mission(Mtype.Empty,true);
			
			// Four start points at the corners of a 440×280 rectangle; the motherships use the
			// same points.
			Vector2 p1=new Vector2(280,640);
			Vector2 p2=new Vector2(280,360);			
			Vector2 p3=new Vector2(720,640);
			Vector2 p4=new Vector2(720,360);
			
			AddAllSides(deathMoneyMission);
			AddAllUsers(deathMoneyMission,p1,p2,p3,p4);
			
			// Mothership i uses start point i and side i, matching user group i.
			deathMoneyMotherships=new GroupDefinition[4];
			deathMoneyMotherships[0]=CreateMotherShipGroup(p1,0);
			deathMoneyMotherships[1]=CreateMotherShipGroup(p2,1);
			deathMoneyMotherships[2]=CreateMotherShipGroup(p3,2);
			deathMoneyMotherships[3]=CreateMotherShipGroup(p4,3);
			
			CreateHordeSmall();
			
			CreateKingOfTheHill();
			
			CreateCaptureTheFlag();
			
			CreateIslandDefences();
		}	
		
		/// <summary>
		/// Builds the horde mission: human players on side 0, a stationary armed fishing boat, and
		/// twenty enemy waves on side 1 that all start at (900,550) and head for (600,500).
		/// </summary>
		public void CreateHordeSmall()
		{
			Command com;
			GroupDefinition gd;
			
			// Open water map, two sides and two factions only, unlike the five-sided setup of
			// AddAllSides.
			Mission m=new Mission(Mtype.Empty,false);
			
			Color blue=Color.Blue;
			Color red=Color.Red;			
			
			m.AddSide(Config.SideIdKingAden);
			m.AddSide(Config.SideIdJijigga);
			
			m.AddFaction(0,blue.ToVector4());
			m.AddFaction(1,red.ToVector4());
			
			m.winCondition=WinCondition.userSurvivesHorde;
			m.multiplayer=true;
			// A horde game can start with a single player, unlike the other modes, which need 2.
			m.minActivePlayers=1;
			
			ObjectStore.AddHumanPlayers(m,true,VType.M2P_cabinFive,2,2,
				new Vector2(400,500),50,0,0);
			
			// The loop expects AddHumanPlayers to have put the four human groups at indices 0-3;
			// each human boat gets 2 guided RPGs, 2 torpedoes and 1 kawasaki.
			for(int i=0;i<4;i++)
			{
				m.groups[i].SetPerBoatSpecialWeapon(SWType.sw_rpg_guided,2);
				m.groups[i].SetPerBoatSpecialWeapon(SWType.sw_torpedo,2);
				m.groups[i].SetPerBoatSpecialWeapon(SWType.sw_kawasaki,1);
			}
			
			com=new Command(CommandType.sitStill);
			// Stationary fishing boat at the players' start, on the side value 0 (the third
			// constructor argument, the same slot CreateMotherShipGroup fills from Side), carrying
			// a large stock of special weapons.
			gd=new GroupDefinition(new Vector2(400,500),10,0,0,com);			
			gd.AddGroupElements(1,0,VType.L3P_fishingBoat);
			gd.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided,100);
			gd.SetPerBoatSpecialWeapon(SWType.sw_torpedo,100);
			gd.SetPerBoatSpecialWeapon(SWType.sw_kawasaki,50);
			gd.SetPerBoatSpecialWeapon(SWType.sw_tube,50);
			
			m.AddGroup(gd);
			
			// Wave 0			
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			// Every wave group passes 1 in the side slot and carries its wave number; wave 0 keeps
			// the default creationTime.
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(2,0,VType.S1P_guppy);
			gd.AddGroupElements(1,0,VType.S2P_improvised);
			gd.wave=0;
			
			m.AddGroup(gd);
			
			// Wave 1				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(4,0,VType.S1P_guppy);
			gd.AddGroupElements(2,0,VType.M1P_barka);
			// Waves 1-9 set creationTime to 9999999, and waves 10-19 set it to 100000000.
			gd.creationTime=9999999;
			gd.wave=1;
			
			m.AddGroup(gd);	
			
			// Wave 2				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(6,0,VType.S1P_guppy);			
			gd.AddGroupElements(2,0,VType.M2P_cabinFive);
			gd.wave=2;
			gd.creationTime=9999999;
			
			m.AddGroup(gd);
			
			// Wave 3				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(3,0,VType.S2P_improvised);			
			gd.AddGroupElements(1,0,VType.M3P_redSpeed);
			gd.wave=3;
			gd.creationTime=9999999;
			
			m.AddGroup(gd);
			
			// Wave 4				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(10,0,VType.S3N_phalanx);			
			gd.wave=4;
			gd.creationTime=9999999;
			
			m.AddGroup(gd);
			
			// Wave 5				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(3,0,VType.S1P_guppy);			
			gd.AddGroupElements(1,0,VType.L3P_fishingBoat);
			gd.wave=5;
			gd.creationTime=9999999;
			
			m.AddGroup(gd);
			
			// Wave 6				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(1,0,VType.L2P_craneTrawler);			
			gd.AddGroupElements(2,0,VType.M2P_cabinFive);
			gd.wave=6;
			gd.creationTime=9999999;
			
			m.AddGroup(gd);
			
			// Wave 7				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(5,0,VType.S2P_improvised);			
			gd.AddGroupElements(4,0,VType.M5N_tank);
			gd.wave=7;
			gd.creationTime=9999999;
			
			m.AddGroup(gd);
			
			// Wave 8				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(8,0,VType.M3P_redSpeed);			
			gd.AddGroupElements(8,0,VType.M2P_cabinFive);
			gd.wave=8;
			gd.creationTime=9999999;
			
			m.AddGroup(gd);
			
			// Wave 9				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(20,0,VType.S1P_guppy);
			gd.AddGroupElements(10,0,VType.S2P_improvised);
			gd.AddGroupElements(1,0,VType.L6P_pilot);			
			gd.wave=9;
			gd.creationTime=9999999;
			
			m.AddGroup(gd);
			
			// Wave 10				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);
			gd.AddGroupElements(5,0,VType.S3N_phalanx);
			gd.AddGroupElements(4,0,VType.M4N_drunner);
			gd.AddGroupElements(2,0,VType.M5N_tank);
			gd.wave=10;
			gd.creationTime=100000000;
			
			m.AddGroup(gd);
			
			// Wave 11	
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(15,0,VType.M1P_barka);
			gd.SetPerBoatSpecialWeapon(SWType.sw_rpg,5);
			gd.wave=11;
			gd.creationTime=100000000;			
			
			m.AddGroup(gd);
			
			// Wave 12				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(5,0,VType.M3P_redSpeed);	
			gd.AddGroupElements(5,0,VType.M4N_drunner);						
			gd.wave=12;
			gd.creationTime=100000000;
			
			m.AddGroup(gd);
			
			//Wave 13
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(7,0,VType.M1P_barka);
			gd.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided,5);
			gd.wave=13;
			gd.creationTime=100000000;			
			
			m.AddGroup(gd);
			
			// Wave 14				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);						
			gd.AddGroupElements(5,0,VType.M2P_cabinFive);	
			gd.AddGroupElements(5,0,VType.M5N_tank);	
			gd.SetPerBoatSpecialWeapon(SWType.sw_mine,1);
			gd.SetPerBoatSpecialWeapon(SWType.sw_mine_guided,1);			
			gd.wave=14;
			gd.creationTime=100000000;
			
			m.AddGroup(gd);
			
			// Wave 15	
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(1,0,VType.L4N_destroyer);
			gd.AddGroupElements(20,0,VType.S3N_phalanx);			
			gd.wave=15;
			gd.creationTime=100000000;			
			
			m.AddGroup(gd);
			
			// Wave 16				
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);						
			gd.AddGroupElements(5,0,VType.M5N_tank);			
			gd.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided,2);
			gd.SetPerBoatSpecialWeapon(SWType.sw_torpedo,2);	
			gd.wave=16;
			gd.creationTime=100000000;
			
			m.AddGroup(gd);
			
			//Wave 17
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(2,0,VType.L2P_craneTrawler);
			gd.AddGroupElements(7,0,VType.S2P_improvised);
			gd.wave=17;
			gd.creationTime=100000000;			
			
			m.AddGroup(gd);
			
			// Wave 18	
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(5,0,VType.M1P_barka);						
			gd.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided,5);	
			gd.SetPerBoatSpecialWeapon(SWType.sw_kawasaki,1);
			gd.wave=18;
			gd.creationTime=100000000;
			
			m.AddGroup(gd);
			
			// Wave 19	
			com=new Command(CommandType.wanderVector);
			com.wanderVector=new Vector2(600,500);
			
			gd=new GroupDefinition(new Vector2(900,550),50,1,0,com);			
			gd.AddGroupElements(1,0,VType.L7N_FFG);
			gd.AddGroupElements(10,0,VType.S3N_phalanx);
			gd.AddGroupElements(5,0,VType.M4N_drunner);
			gd.AddGroupElements(5,0,VType.M5N_tank);			
			gd.SetPerBoatSpecialWeapon(SWType.sw_torpedo,1);	
			gd.SetPerBoatSpecialWeapon(SWType.sw_tube,1);			
			gd.wave=19;
			gd.creationTime=100000000;
			
			m.AddGroup(gd);
			
			
			//Last Wave
			m.winningWave=20;			
			
			// With the winning wave set to 20 just above, one past the last wave index defined,
			// 19.
			hordeSmall=m;
		}
		
		/// <summary>
		/// Builds king of the hill: the four user groups and, at index 4, a neutral tanker that is
		/// the win target and moves between five hill locations.
		/// </summary>
		public void CreateKingOfTheHill()
		{
			Command com;
			GroupDefinition gd;
			
			Mission m=new Mission(Mtype.AdenIsland,false);
			
			Vector2 p1=new Vector2(340,600);
			Vector2 p2=new Vector2(340,400);			
			Vector2 p3=new Vector2(640,600);
			Vector2 p4=new Vector2(640,400);
			
			AddAllSides(m);
			AddAllUsers(m,p1,p2,p3,p4);
			m.winCondition=WinCondition.kingOfTheHill;
			m.multiplayer=true;
			// Repeats what AddAllSides already set; king of the hill needs at least two players.
			m.minActivePlayers=2;
			
			// Create king of the hill group
			com=new Command(CommandType.sitStill);
			// The tanker sits still at the centre on the neutral side 4.
			gd=new GroupDefinition(new Vector2(500,500),10,4,0,com);			
			gd.AddGroupElements(1,0,VType.L5C_tanker_koth);
			gd.wickedExclamation=true;
			gd.winConditionTarget=true;	
			
			// The hill positions are the centre and four points 250 units away along each axis.
			gd.kingOfTheHill=new KingOfTheHill(5,11,4,0);
			gd.kingOfTheHill.AddLocation(new Vector2(500,500));
			gd.kingOfTheHill.AddLocation(new Vector2(250,500));
			gd.kingOfTheHill.AddLocation(new Vector2(750,500));
			gd.kingOfTheHill.AddLocation(new Vector2(500,750));
			gd.kingOfTheHill.AddLocation(new Vector2(500,250));			
			// Being added after the four user groups puts this group at index 4, which is why mode
			// 5 trims the groups back to five instead of four.
			m.AddGroup(gd);
			
			kingOfTheHill=m;
		}
		
		/// <summary>
		/// Builds capture the flag: the four user groups plus a drop zone in the centre; its groups
		/// list holds only the users.
		/// </summary>
		public void CreateCaptureTheFlag()
		{
			Mission m=new Mission(Mtype.AdenIsland,false);
			
			Vector2 p1=new Vector2(320,620);
			Vector2 p2=new Vector2(320,380);			
			Vector2 p3=new Vector2(660,620);
			Vector2 p4=new Vector2(660,380);
			
			AddAllSides(m);
			AddAllUsers(m,p1,p2,p3,p4);			
			m.winCondition=WinCondition.captureTheFlag;
			m.multiplayer=true;
			m.minActivePlayers=2;
			
			m.AddDropZone(new Vector2(500,500),11,100000,6000);
			
			captureTheFlag=m;
		}
		
		/// <summary>
		/// Adds the five sides and factions every multi-player mode but horde uses: sides 0-3 for
		/// the players and 4 neutral, and sets defaults the callers then override.
		/// </summary>
		public void AddAllSides(Mission m)
		{
			Color blue=Color.Blue;
			// Green is built as full-intensity green, since Color.Green in XNA is the darker
			// (0,128,0).
			Color green=new Color(0,255,0,255);
			Color red=Color.Red;
			Color yellow=Color.Yellow;
			Color neutral=Color.DarkGray;
			
			m.AddSide(Config.SideIdKingAden); // user side 0
			m.AddSide(Config.SideIdQalaafe); // user side 1
			m.AddSide(Config.SideIdJijigga); // user side 2
			m.AddSide(Config.SideIdGode); // user side 3
			m.AddSide(Config.SideIdNavy); // neutral
			
			m.AddFaction(0,blue.ToVector4()); // user 0
			m.AddFaction(1,green.ToVector4()); // user 1
			m.AddFaction(2,red.ToVector4()); // user 2
			m.AddFaction(3,yellow.ToVector4()); // user 3
			m.AddFaction(4,neutral.ToVector4()); // just pirates etc
			
			// Default win condition; each mission builder and SetUpMissionAndRun set their own
			// afterwards.
			m.winCondition=WinCondition.moreHealth;
			m.multiplayer=true;
			m.minActivePlayers=2;			
		}
		
		/// <summary>
		/// Adds one player group per user in order, so groups[i] belongs to localUsers[i];
		/// SetUpMissionAndRun relies on this order.
		/// </summary>
		public void AddAllUsers(Mission m, Vector2 u1, Vector2 u2, Vector2 u3, Vector2 u4)
		{
			Command com;
			GroupDefinition gd;
			
			com=new Command(CommandType.sitStill);
			// Each group holds one cabin-five boat tied to user i; SetUpMissionAndRun later
			// changes its side, boat type, loadout and starting count.
			gd=new GroupDefinition(u1,50,0,0,com);			
			gd.AddGroupElements(1,1,VType.M2P_cabinFive);
			gd.SetDependOnUser(0,true,true);			
			m.AddGroup(gd);
			
			com=new Command(CommandType.sitStill);
			gd=new GroupDefinition(u2,50,1,0,com);			
			gd.AddGroupElements(1,1,VType.M2P_cabinFive);
			gd.SetDependOnUser(1,true,true);			
			m.AddGroup(gd);
			
			com=new Command(CommandType.sitStill);
			gd=new GroupDefinition(u3,50,2,0,com);			
			gd.AddGroupElements(1,1,VType.M2P_cabinFive);
			gd.SetDependOnUser(2,true,true);			
			m.AddGroup(gd);
			
			com=new Command(CommandType.sitStill);
			gd=new GroupDefinition(u4,50,3,0,com);			
			gd.AddGroupElements(1,1,VType.M2P_cabinFive);
			gd.SetDependOnUser(3,true,true);			
			m.AddGroup(gd);
		}
		
		/// <summary>
		/// Builds a neutral-looking mothership group for one player position: a single crane
		/// trawler, replaced by the chosen vessel's big ship later, moving back and forth along a
		/// vertical path.
		/// </summary>
		public GroupDefinition CreateMotherShipGroup(Vector2 StartLocation, int Side)
		{
			GroupDefinition gd;
			
			Command com=new Command(CommandType.followCircularPath);
			Path p=new Path();
			
			// The path runs 70 units above and below the start point, e.g. (280,640) gives
			// (280,570) and (280,710).
			p.AddWayPoint(StartLocation-new Vector2(0,70));
			p.AddWayPoint(StartLocation+new Vector2(0,70));
			com.pathToFollow=p;
			
			// The ship starts 50 units further from the centre line x=500 than its player:
			// (280,640) starts at (230,640), and (720,640) at (770,640).
			if(StartLocation.X<500)
				gd=new GroupDefinition(StartLocation-new Vector2(50,0),1,Side,0,com);
			else
				gd=new GroupDefinition(StartLocation+new Vector2(50,0),1,Side,0,com);
			
			gd.AddGroupElements(1,0,VType.L2P_craneTrawler);
			
			return gd;
		}
		
		/// <summary>
		/// Builds one neutral (side 4), stationary turret group per island map, with island indices
		/// listing the islands its turrets use.
		/// </summary>
		public void CreateIslandDefences()
		{
			Command com;
			GroupDefinition gd;
		
			com=new Command(CommandType.sitStill);
			// Island turret groups take their positions from the island list, so the zero location
			// is passed.
			gd=new GroupDefinition(Vector2.Zero,0,4,0,com);
			gd.AddGroupElements(19,0,VType.ID2_pole);
			gd.islandTurrets=true;
			gd.islands=new int[7];
			gd.islands[0]=1;
			gd.islands[1]=2;
			gd.islands[2]=3;
			gd.islands[3]=4;
			gd.islands[4]=5;
			gd.islands[5]=6;
			islandDefencesAden=gd;				
			
			com=new Command(CommandType.sitStill);
			gd=new GroupDefinition(Vector2.Zero,0,4,0,com);			
			gd.AddGroupElements(12,0,VType.ID4_hut);
			gd.AddGroupElements(8,0,VType.ID1_empty);
			gd.islandTurrets=true;
			gd.islands=new int[9];
			gd.islands[0]=0;
			gd.islands[1]=1;
			gd.islands[2]=2;
			gd.islands[3]=3;
			gd.islands[4]=4;
			gd.islands[5]=5;
			gd.islands[6]=6;
			gd.islands[7]=7;
			gd.islands[8]=8;
			gd.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided,5);
			islandDefencesJijigga=gd;
			
			com=new Command(CommandType.sitStill);
			gd=new GroupDefinition(Vector2.Zero,0,4,0,com);			
			gd.AddGroupElements(22,0,VType.ID1_empty);			
			gd.islandTurrets=true;
			gd.islands=new int[14];
			gd.islands[0]=0;
			gd.islands[1]=1;
			gd.islands[2]=2;
			gd.islands[3]=3;
			gd.islands[4]=4;
			gd.islands[5]=5;
			gd.islands[6]=6;
			gd.islands[7]=7;
			gd.islands[8]=8;
			gd.islands[9]=9;
			gd.islands[10]=10;
			gd.islands[11]=11;
			gd.islands[12]=12;
			gd.SetPerBoatSpecialWeapon(SWType.sw_rpg,8);
			islandDefencesPortKnox=gd;

			com=new Command(CommandType.sitStill);
			gd=new GroupDefinition(Vector2.Zero,0,4,0,com);
			gd.AddGroupElements(14,0,VType.ID2_pole);
			gd.islandTurrets=true;
			gd.islands=new int[6];
			gd.islands[0]=0;
			gd.islands[1]=1;
			gd.islands[2]=2;
			gd.islands[3]=3;
			gd.islands[4]=4;
			gd.islands[5]=5;
			islandDefencesGode=gd;
		}
		
		/// <summary>
		/// Locks, unlocks and pre-sets the controls to suit mtCurrent, saving a control's value
		/// before forcing it and restoring it once the lock is lifted; it also switches between the
		/// in/out and team displays.
		/// </summary>
		public void SetUpDisplayOptions()
		{
			int mode=mtCurrent;			
			
			// 2 to 6 lock the yes/no choice of motherships
			if(mode>=2 && mode<=6)
			{
				// Saving happens only on the first lock, so moving between locked modes keeps the
				// original choice; e.g. going from mode 1 to 2 saves ynCurrent and forces yes.
				if(controls[5].userControl==0)
				{
					// When already locked, king of the hill forces no and capture the flag yes;
					// e.g. moving from horde (4) to mode 5 sets ynCurrent to 1.
					ynPrevious=ynCurrent;
					ynCurrent=0;
					controls[5].userControl=-1;
				}
				else if(mode==5)
					ynCurrent=1;
				else if(mode==6)
					ynCurrent=0;
			}
			else
			{
				// Modes 0 and 1 unlock the mothership choice and bring back the saved value.
				if(controls[5].userControl!=0)
				{
					ynCurrent=ynPrevious;
					controls[5].userControl=0;
				}
			}			
			
			// 4 is horde, 5 is king of the hill, 6 is capture the flag
			if(mode==4)
			{
				// Entering horde locks controls 1-5 and forces map 0, starting count 2, vessel 1
				// and loadout 4, saving each old value first; the test on control 1 stops a second
				// save.
				if(controls[1].userControl==0)
				{
					for(int i=1;i<6;i++) controls[i].userControl=-1;
					
					msPrevious=msCurrent;
					msCurrent=0;
					
					initialPrevious=initial;
					initial=2;
					
					vtPrevious=vtCurrent;
					vtCurrent=1;
					
					swPrevious=swCurrent;
					swCurrent=4;
				}
			}
			else if(mode==5 || mode==6)
			{
				// Leaving horde for mode 5 or 6 unlocks controls 1-5, then locks the starting
				// count (fixed at 1) and the mothership control again, and restores map, vessel
				// and loadout.
				if(controls[1].userControl!=0)
				{					
					for(int i=1;i<6;i++) controls[i].userControl=0;
					controls[2].userControl=-1;
					controls[5].userControl=-1;
					
					msCurrent=msPrevious;					
										
					initial=1;
					
					vtCurrent=vtPrevious;
					swCurrent=swPrevious;
				}
			}		
			else
			{
				// Returning to modes 0-3 from a mode that locked the starting count unlocks
				// controls 1-5 and restores all saved values.
				if(controls[2].userControl!=0)
				{
					for(int i=1;i<6;i++) controls[i].userControl=0;		
					msCurrent=msPrevious;
					initial=initialPrevious;
					vtCurrent=vtPrevious;
					swCurrent=swPrevious;
				}
			}			
				
			
			
			// Modes 1, 3 and 6 use teams.
			if(mode==1 || mode==3 || mode==6) // team things
			{
				if(inOutOrTeam)
				{
					inOutOrTeam=false;
					// Converting to teams: players who are out get team 0, and players who are in
					// without a team get team 1.
					for(int i=0;i<4;i++)
						if(!playerIsIn[i])
							selectedTeam[i]=0;
						else if(selectedTeam[i]==0)
							selectedTeam[i]++;
				}
			}
			else
			{
				// Converting back: a player is in exactly when their team is not 0; e.g. teams
				// {1,0,3,0} give in, out, in, out.
				if(!inOutOrTeam)
				{					
					inOutOrTeam=true;					
					for(int i=0;i<4;i++)
						if(selectedTeam[i]==0)
							playerIsIn[i]=false;
						else
							playerIsIn[i]=true;			
				}
			}
		}
		
		/// <summary>
		/// Picks and edits the prebuilt mission for mtCurrent, sets who is playing, checks that at
		/// least two sides take part, and either starts the match or shows the confirm panel.
		/// </summary>
		public void SetUpMissionAndRun()
		{
			int mode=mtCurrent;
			
			// Modes 0-3 share deathMoneyMission; only the win condition and the drop zone
			// distinguish health from money.
			if(mode==0 || mode==1)
			{				
				currentMission=deathMoneyMission;
				currentMission.winCondition=WinCondition.moreHealth;
				currentMission.RemoveDropZone();
			}
			else if(mode==2 || mode==3)
			{				
				currentMission=deathMoneyMission;
				currentMission.winCondition=WinCondition.moreMoney;
				// Money modes add a drop zone in the centre; the health modes remove it, so the
				// shared mission doesn't keep it.
				currentMission.AddDropZone(new Vector2(500,500),5,100000,6000);
			}
			else if(mode==4)
			{
				currentMission=hordeSmall;
			}
			else if(mode==5)
			{
				currentMission=kingOfTheHill;
			}
			else if(mode==6)
			{
				currentMission=captureTheFlag;
			}
			
			// Playing flags come from playerIsIn in in/out mode and from a non-zero team
			// otherwise.
			if(inOutOrTeam)
			{
				for(int i=0;i<4;i++)
				{
					if(playerIsIn[i])
						localUsers[i].playing=true;
					else
						localUsers[i].playing=false;
				}
			}
			else
			{
				for(int i=0;i<4;i++)
				{
					if(selectedTeam[i]!=0)
						localUsers[i].playing=true;
					else
						localUsers[i].playing=false;
				}
			}
			
			// Modes 0-3 first trim back to the four user groups, which removes the map and
			// mothership groups added by an earlier start, as the mission object is reused.
			if(mode<4)
			{
				while(currentMission.groups.Count>4) currentMission.groups.RemoveAt(4);
				
				// The map's defence group goes in at index 4; open water adds none.
				switch(msCurrent)
				{
					case 0:
						currentMission.mapType=Mtype.Empty;
						break;					
					case 1:
						currentMission.mapType=Mtype.AdenIslandMulitplayer;
						currentMission.groups.Add(islandDefencesAden);
						break;
					case 2:
						currentMission.mapType=Mtype.PortKnoxMulitplayer;
						currentMission.groups.Add(islandDefencesPortKnox);
						break;
					case 3:
						currentMission.mapType=Mtype.JijiggaPortMultiplayer;
						currentMission.groups.Add(islandDefencesJijigga);
						break;
					case 4:
						currentMission.mapType=Mtype.GodePortMulitplayer;
						currentMission.groups.Add(islandDefencesGode);
						break;
				}
				
				// Every user group and mothership first gets its own side, faction 0 and the
				// loadout; motherships get ten times the weapons.
				for(int i=0;i<4;i++)
				{
					currentMission.groups[i].side=i;
					currentMission.groups[i].faction=0;
					SetSpecialWeaponsForGroup(currentMission.groups[i],false);
					
					deathMoneyMotherships[i].side=i;
					deathMoneyMotherships[i].faction=0;
					SetSpecialWeaponsForGroup(deathMoneyMotherships[i],true);
				}
				
				// checkSide holds the previous playing player's side, so sideCount counts changes
				// of side along the player order; it stays below 2 only when nobody plays or
				// everyone shares one side, e.g. teams 1,1 give 1 and 1,2,1 give 3.
				int sideCount=0;
				int checkSide=-1;
				for(int i=0;i<4;i++)
				{
					if(localUsers[i].playing)
					{
						if(!inOutOrTeam)
						{
							// Team mode puts the player and their mothership on side team-1.
							currentMission.groups[i].side=selectedTeam[i]-1;
							currentMission.groups[i].faction=0;
							
							if(!(currentMission.groups[i].side==checkSide))
							{
								checkSide=currentMission.groups[i].side;
								sideCount++;
							}
								
							deathMoneyMotherships[i].side=selectedTeam[i]-1;
							deathMoneyMotherships[i].faction=0;
						}
						else
						{
							// In in/out mode each player keeps their own side i and is recorded as
							// team i+1, so every playing player counts as a separate side.
							selectedTeam[i]=currentMission.groups[i].side+1;
							sideCount++;
						}
						
						// The vessel choice sets both the player's boat and the matching
						// mothership, e.g. vtCurrent 3 gives a drunner and a destroyer.
						switch(vtCurrent)
						{
							case 0:
								currentMission.groups[i].elements[0].type=VType.M1P_barka;
								deathMoneyMotherships[i].elements[0].type=VType.L6P_pilot;
								break;
							case 1:
								currentMission.groups[i].elements[0].type=VType.M2P_cabinFive;
								deathMoneyMotherships[i].elements[0].type=VType.L2P_craneTrawler;
								break;
							case 2:
								currentMission.groups[i].elements[0].type=VType.M3P_redSpeed;
								deathMoneyMotherships[i].elements[0].type=VType.L2P_craneTrawler;
								break;
							case 3:
								currentMission.groups[i].elements[0].type=VType.M4N_drunner;
								deathMoneyMotherships[i].elements[0].type=VType.L4N_destroyer;
								break;
							case 4:
								currentMission.groups[i].elements[0].type=VType.M5N_tank;
								deathMoneyMotherships[i].elements[0].type=VType.L7N_FFG;
								break;
						}
						
						// Motherships are appended after the fixed groups, so groups[i] still
						// refers to user i's group below.
						if(ynCurrent==0)
							currentMission.groups.Add(deathMoneyMotherships[i]);
						currentMission.groups[i].elements[0].initial=initial;
					}
				}
				// With fewer than two sides the confirm panel is shown and nothing starts; the
				// next attempt trims and rebuilds the same mission again.
				if(sideCount<2) // fewer than two sides take part
				{
					confirmActive=true;
					return;						
				}	
			}
			
			// King of the hill keeps five groups so the tanker at index 4 survives the trim; the
			// map group then lands at index 5.
			if(mode==5)
			{
				while(currentMission.groups.Count>5) currentMission.groups.RemoveAt(5);
				
				switch(msCurrent)
				{
					case 0:
						currentMission.mapType=Mtype.Empty;
						break;					
					case 1:
						currentMission.mapType=Mtype.AdenIslandMulitplayer;
						currentMission.groups.Add(islandDefencesAden);
						break;
					case 2:
						currentMission.mapType=Mtype.PortKnoxMulitplayer;
						currentMission.groups.Add(islandDefencesPortKnox);
						break;
					case 3:
						currentMission.mapType=Mtype.JijiggaPortMultiplayer;
						currentMission.groups.Add(islandDefencesJijigga);
						break;
					case 4:
						currentMission.mapType=Mtype.GodePortMulitplayer;
						currentMission.groups.Add(islandDefencesGode);
						break;
				}
				
				// Motherships are not added in mode 5, and the loadout is applied to the user
				// groups only.
				for(int i=0;i<4;i++)
				{
					currentMission.groups[i].side=i;
					currentMission.groups[i].faction=0;
					SetSpecialWeaponsForGroup(currentMission.groups[i],false);
				}
				
				int teamCount=0;
				
				for(int i=0;i<4;i++)
				{
					if(localUsers[i].playing)
					{
						// Every playing player stays on their own side and is recorded as that
						// team.
						selectedTeam[i]=currentMission.groups[i].side+1;
						teamCount++;
						
						switch(vtCurrent)
						{
							case 0:
								currentMission.groups[i].elements[0].type=VType.M1P_barka;
								deathMoneyMotherships[i].elements[0].type=VType.L6P_pilot;
								break;
							case 1:
								currentMission.groups[i].elements[0].type=VType.M2P_cabinFive;
								deathMoneyMotherships[i].elements[0].type=VType.L2P_craneTrawler;
								break;
							case 2:
								currentMission.groups[i].elements[0].type=VType.M3P_redSpeed;
								deathMoneyMotherships[i].elements[0].type=VType.L2P_craneTrawler;
								break;
							case 3:
								currentMission.groups[i].elements[0].type=VType.M4N_drunner;
								deathMoneyMotherships[i].elements[0].type=VType.L4N_destroyer;
								break;
							case 4:
								currentMission.groups[i].elements[0].type=VType.M5N_tank;
								deathMoneyMotherships[i].elements[0].type=VType.L7N_FFG;
								break;
						}						
					}
				}
				// King of the hill needs at least two players, since each is on their own side.
				if(teamCount<2) // fewer than two players take part
				{
					confirmActive=true;
					return;						
				}				
			}
			
			// Capture the flag trims back to the four user groups, since its drop zone is not a
			// group.
			if(mode==6)
			{
				while(currentMission.groups.Count>4) currentMission.groups.RemoveAt(4);
				
				switch(msCurrent)
				{
					case 0:
						currentMission.mapType=Mtype.Empty;
						break;					
					case 1:
						currentMission.mapType=Mtype.AdenIslandMulitplayer;
						currentMission.groups.Add(islandDefencesAden);
						break;
					case 2:
						currentMission.mapType=Mtype.PortKnoxMulitplayer;
						currentMission.groups.Add(islandDefencesPortKnox);
						break;
					case 3:
						currentMission.mapType=Mtype.JijiggaPortMultiplayer;
						currentMission.groups.Add(islandDefencesJijigga);
						break;
					case 4:
						currentMission.mapType=Mtype.GodePortMulitplayer;
						currentMission.groups.Add(islandDefencesGode);
						break;
				}
				
				for(int i=0;i<4;i++)
				{
					currentMission.groups[i].side=i;
					currentMission.groups[i].faction=0;
					SetSpecialWeaponsForGroup(currentMission.groups[i],false);
					
					deathMoneyMotherships[i].side=i;
					deathMoneyMotherships[i].faction=0;
					SetSpecialWeaponsForGroup(deathMoneyMotherships[i],true);
				}
				
				int sideCount=0;
				int checkSide=-1;
				for(int i=0;i<4;i++)
				{
					if(localUsers[i].playing)
					{
						currentMission.groups[i].side=selectedTeam[i]-1;
						currentMission.groups[i].faction=0;						
						
						deathMoneyMotherships[i].side=selectedTeam[i]-1;
						deathMoneyMotherships[i].faction=0;
						
						// In this mode a mothership is appended for every playing player whatever
						// ynCurrent holds.
						currentMission.groups.Add(deathMoneyMotherships[i]);
						
						if(!(currentMission.groups[i].side==checkSide))
						{
							checkSide=currentMission.groups[i].side;
							sideCount++;
						}
						
						switch(vtCurrent)
						{
							case 0:
								currentMission.groups[i].elements[0].type=VType.M1P_barka;
								deathMoneyMotherships[i].elements[0].type=VType.L6P_pilot;
								break;
							case 1:
								currentMission.groups[i].elements[0].type=VType.M2P_cabinFive;
								deathMoneyMotherships[i].elements[0].type=VType.L2P_craneTrawler;
								break;
							case 2:
								currentMission.groups[i].elements[0].type=VType.M3P_redSpeed;
								deathMoneyMotherships[i].elements[0].type=VType.L2P_craneTrawler;
								break;
							case 3:
								currentMission.groups[i].elements[0].type=VType.M4N_drunner;
								deathMoneyMotherships[i].elements[0].type=VType.L4N_destroyer;
								break;
							case 4:
								currentMission.groups[i].elements[0].type=VType.M5N_tank;
								deathMoneyMotherships[i].elements[0].type=VType.L7N_FFG;
								break;
						}						
					}
				}
				if(sideCount<2) // fewer than two sides take part
				{					
					confirmActive=true;
					return;						
				}				
			}			
			
			// The edited mission is handed to the object store and the menu starts the multiplayer
			// match; horde skips all the rework above and arrives here directly.
			objectStore.SetMultiplayerMission(currentMission);
			menu.ExecuteAction(ActionType.startMultiplayerMission);
		}
		
		/// <summary>
		/// Resets a group's special weapons and sets them from swCurrent, scaling each count by ten
		/// for motherships.
		/// </summary>
		public void SetSpecialWeaponsForGroup(GroupDefinition gd, bool bigShip)
		{
			// Clearing every slot first stops counts from an earlier start being carried over, as
			// the groups are reused.
			for(int j=0;j<gd.perBoatSpecialWeapons.Length;j++) gd.perBoatSpecialWeapons[j]=0;
			
			int mult=1;
			// E.g. loadout 4 gives a mothership 20 RPGs, 20 guided torpedoes and 10 tubes, and a
			// player boat 2, 2 and 1.
			if(bigShip) mult=10;
			
			switch(swCurrent)
			{
				case 0: break;
				case 1:
					gd.SetPerBoatSpecialWeapon(SWType.sw_rpg,2*mult);
					gd.SetPerBoatSpecialWeapon(SWType.sw_mine_guided,2*mult);
					break;
				case 2:
					gd.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided,2*mult);
					gd.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided,2*mult);
					break;
				case 3:
					gd.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided,2*mult);
					gd.SetPerBoatSpecialWeapon(SWType.sw_mine_guided,2*mult);
					break;
				case 4:
					gd.SetPerBoatSpecialWeapon(SWType.sw_rpg,2*mult);
					gd.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided,2*mult);
					gd.SetPerBoatSpecialWeapon(SWType.sw_tube,1*mult);
					break;	
				// The default case serves loadout 5, the only other value swCurrent reaches.
				default:
					gd.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided,2*mult);
					gd.SetPerBoatSpecialWeapon(SWType.sw_torpedo,2*mult);
					gd.SetPerBoatSpecialWeapon(SWType.sw_kawasaki,2*mult);
					break;							
			}
		}
	}
}
