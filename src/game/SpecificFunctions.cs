/*
 * Drives one map building's lifecycle, and a few unit moves, through the level and unit
 * controllers. UI callbacks (build panels, upgrade, break, hover bubbles) and stage events
 * (buildingReady, buildingFinishStage) read and rewrite the CObjectConfig of the sibling
 * CUniversalObject. That config holds the current stage, upgrade_price, and the counters
 * tmp_value1 (construction steps) and tmp_value2 (upgrades done), which carry progress between
 * calls. oldmanGoHome and workerGoToCastle start a move and set a flag; Update polls the mover
 * each frame and runs the finishing steps once it stops. startDustIntersects and
 * finishDustIntersects are a pair that switch overlapping colliders off and back on.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
	public class SpecificFunctions : MonoBehaviour {

		/// <summary>
		/// Set by oldmanGoHome and cleared by Update once CPeople has stopped moving.
		/// </summary>
		bool is_object_move = false;
		/// <summary>
		/// Set by workerGoToCastle and cleared by Update once CWorker has stopped moving.
		/// </summary>
		bool is_worker_move_home = false;

		Button upgrade_button;

		void Start()
		{
			// If the child is missing, upgrade_button stays null and OnGUI skips the affordability
			// check entirely.
			if(CommonIncludes.getChildGameObject(this.gameObject,"upgrade_button")){
				upgrade_button = CommonIncludes.getChildGameObject(this.gameObject,"upgrade_button").GetComponent<Button>();
			}
		}

		void Update()
		{
			if(is_object_move)
			{
				// Polled every frame. The flag is cleared first, so finishWorking runs only once
				// before the object is deactivated.
				if(!this.gameObject.GetComponent<CPeople>().isMoving)
				{
					is_object_move = false;
					this.gameObject.GetComponent<CUniversalObject>().finishWorking();
					this.gameObject.SetActive(false);
				}
			}

			if(is_worker_move_home)
			{
				if(!this.gameObject.GetComponent<CWorker>().isMoving)
				{
					is_worker_move_home = false;
					this.gameObject.GetComponent<CUniversalObject>().finishWorking();
					this.gameObject.GetComponent<CWorker>().setIdleState("sit");
					// After arriving, the worker sits idle and is handed back to CUnitController's
					// pool.
					CUnitController.Instance.addWorker(this.gameObject.GetComponent<CWorker>());
				}
			}
		}
		
		/// <summary>
		/// OnGUI can run several times per frame. It applies the same resource and inventory checks
		/// as upgradeBuilding, so the button is interactable exactly when an upgrade would go
		/// through.
		/// </summary>
		void OnGUI()
		{
			if (upgrade_button!=null) {
				CObjectConfig building_config = this.gameObject.GetComponent<CUniversalObject>().config;

				bool can_upgrade=true;
				if(!CLevelController.Instance.getResource().isLargerThan(building_config.upgrade_price.need.need_res)){
					can_upgrade=false;
				}

				foreach (CObjectCount need_object_in_inventory in building_config.upgrade_price.need.need_object) {
					// One short inventory item is enough to disable the button, so the loop stops
					// at the first one.
					if(CLevelController.Instance.getInventoryObjectCount(need_object_in_inventory.object_name)<need_object_in_inventory.count){
						can_upgrade=false;
						break;
					}
				}

				if(can_upgrade){
					upgrade_button.interactable=true;
				}
				else{
					upgrade_button.interactable=false;
				}
			}
		}

		public void showBuildPanel()
		{
			CLevelController.Instance.showBuildPanel(this.gameObject.GetComponent<CUniversalObject>(), BUILD_PANEL_TYPE.BUILD_PANEL_GROUND);
		}

		public void showBuildPanelWater()
		{
			CLevelController.Instance.showBuildPanel(this.gameObject.GetComponent<CUniversalObject>(), BUILD_PANEL_TYPE.BUILD_PANEL_WATER);
		}

		/// <summary>
		/// Switches the config to the named stage, then calls OnMouseUp, so the building reacts as
		/// if clicked in that new stage.
		/// </summary>
		public void buildButtonPress(string build_name)
		{
			this.gameObject.GetComponent<CUniversalObject>().config.setStageByName(build_name);
			this.gameObject.GetComponent<CUniversalObject>().OnMouseUp();
		}
		
		/// <summary>
		/// Runs when construction completes. It replaces upgrade_price with a fresh CStageUpgrade
		/// and fills it according to the first building type whose name is found in the current
		/// stage name; the order of the checks decides ties. upgrade_price.income here is the
		/// income the building will have after its next upgrade, because upgradeBuilding copies it
		/// into the default stage.
		/// </summary>
		public void buildingReady()
		{
			CInGameAwards.Instance.addProgress("building_ready",1);
			CObjectConfig building_config = this.gameObject.GetComponent<CUniversalObject>().config;
			string building_name = "";
			int upgrade_count = 2;
			building_config.upgrade_price = new CStageUpgrade();

			if(building_config.getCurrentStage().stage_name.Contains("mill"))
			{
				building_name="mill";
				upgrade_count=CLevelController.Instance.mill_upgrade_count;
				// The arrow marker sprite depends on whether the config is named build_place.
				if(building_config.name=="build_place"){
					CommonIncludes.getChildGameObject(this.gameObject,"arrow/arrow_marker").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("arrow_rain");
				}
				else{
					CommonIncludes.getChildGameObject(this.gameObject,"arrow/arrow_marker").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("arrow_wave");
				}
				building_config.upgrade_price.need.need_res = new CResource(0,60,0,40,0);
				building_config.upgrade_price.income.food=30;
				// The base income of the current stage is set before the level's bonus percent is
				// passed to addResourcePercent.
				building_config.getCurrentStage().income.income_res.food=20;
				building_config.getCurrentStage().income.addResourcePercent(CLevelController.Instance.bonus_income_resource_percent);
			}
			else if(building_config.getCurrentStage().stage_name.Contains("mine"))
			{
				building_name="mine";
				upgrade_count=CLevelController.Instance.mine_upgrade_count;
				if(building_config.name=="build_place"){
					CommonIncludes.getChildGameObject(this.gameObject,"arrow/arrow_marker").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("arrow_wind");
				}
				else{
					CommonIncludes.getChildGameObject(this.gameObject,"arrow/arrow_marker").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("arrow_wave");
				}
				building_config.upgrade_price.need.need_res = new CResource(60,80,0,0,0);
				building_config.upgrade_price.income.stone=30;
				building_config.getCurrentStage().income.income_res.stone=20;
				building_config.getCurrentStage().income.addResourcePercent(CLevelController.Instance.bonus_income_resource_percent);
			}
			else if(building_config.getCurrentStage().stage_name.Contains("lumbercamp"))
			{
				building_name="lumbercamp";
				upgrade_count=CLevelController.Instance.lumbercamp_upgrade_count;
				if(building_config.name=="build_place"){
					CommonIncludes.getChildGameObject(this.gameObject,"arrow/arrow_marker").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("arrow_rain");
				}
				else{
					CommonIncludes.getChildGameObject(this.gameObject,"arrow/arrow_marker").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("arrow_sun");
				}
				building_config.upgrade_price.need.need_res = new CResource(60,0,0,40,0);
				building_config.upgrade_price.income.wood=30;
				building_config.getCurrentStage().income.income_res.wood=20;
				building_config.getCurrentStage().income.addResourcePercent(CLevelController.Instance.bonus_income_resource_percent);
			}
			else if(building_config.getCurrentStage().stage_name.Contains("fairy"))
			{
				building_name="fairy";
				upgrade_count=CLevelController.Instance.fairy_upgrade_count;
				// The fairy building's default stage produces one crystal. Its upgrade needs are
				// cleared before the two fairy items are added, so repeated calls do not stack
				// entries.
				building_config.getStageByName("default_fairy").income.income_object=new List<CObjectCount>();
				building_config.getStageByName("default_fairy").income.income_object.Add(new CObjectCount("crystals",1));						

				building_config.upgrade_price.need.need_res = new CResource(70,0,0,0,0);
				building_config.upgrade_price.need.need_object.Clear();
				building_config.upgrade_price.need.need_object.Add(new CObjectCount("fairy", 2));
			}
			else if(building_config.getCurrentStage().stage_name.Contains("atelier"))
			{
				building_name="atelier";
				upgrade_count=CLevelController.Instance.atelier_upgrade_count;
				building_config.upgrade_price.need.need_res = new CResource(40,40,0,0,0);
			}

			GameObject building_image = CommonIncludes.getChildGameObject(this.gameObject,building_name+"_image");
			// Layer -1 with normalized time 0 restarts the building image at stage0 from its first
			// frame.
			building_image.GetComponent<Animator>().Play("stage0", -1, 0f);

			if(CommonIncludes.getChildGameObject(building_image,"static_anim")){
				CommonIncludes.getChildGameObject(building_image,"static_anim").GetComponent<Renderer>().enabled=true;
			}

			if(CommonIncludes.getChildGameObject(building_image,"res0")){
				CommonIncludes.getChildGameObject(building_image,"res0").GetComponent<Renderer>().enabled=true;
			}

			if(CommonIncludes.getChildGameObject(building_image,"res_default")){
				CommonIncludes.getChildGameObject(building_image,"res_default").GetComponent<Renderer>().enabled=true;
			}

			CLevelController.Instance.addBuildingsCount();

			if(CommonIncludes.getChildGameObject(this.gameObject,"Canvas")){
				CommonIncludes.getChildGameObject(this.gameObject,"Canvas").GetComponent<Canvas>().enabled=true;
			}

			// Both counters restart for the new building: tmp_value1 counts construction steps in
			// buildingFinishStage, and tmp_value2 counts upgrades in upgradeBuilding.
			building_config.tmp_value1=0;
			building_config.tmp_value2=0;

			// The upgrade button image is shown only when the level allows at least one upgrade
			// for this building type.
			if(upgrade_count>0){
				CommonIncludes.getChildGameObject(this.gameObject,"upgrade_button").GetComponent<Image>().enabled=true;
			}
			else{
				CommonIncludes.getChildGameObject(this.gameObject,"upgrade_button").GetComponent<Image>().enabled=false;
			}
		}

		/// <summary>
		/// Called after each construction step. The building type is read from the arr_stage entry
		/// at current_stage-1, not from getCurrentStage.
		/// </summary>
		public void buildingFinishStage()
		{
			CObjectConfig building_config = this.gameObject.GetComponent<CUniversalObject>().config;
			string building_name = "";
		
			if(building_config.arr_stage[building_config.current_stage-1].stage_name.Contains("mill"))
			{
				building_name="mill";
			}
			else if(building_config.arr_stage[building_config.current_stage-1].stage_name.Contains("mine"))
			{
				building_name="mine";
			}
			else if(building_config.arr_stage[building_config.current_stage-1].stage_name.Contains("lumbercamp"))
			{
				building_name="lumbercamp";
			}
			else if(building_config.arr_stage[building_config.current_stage-1].stage_name.Contains("fairy")){
				// Fairy buildings skip the step visuals and go straight to the wait_fairy stage.
				this.gameObject.GetComponent<CUniversalObject>().config.setStageByName("wait_fairy");
				return;
			}

			GameObject building_image = CommonIncludes.getChildGameObject(this.gameObject,building_name+"_image");
			
			// Swaps the res{n} visual child for res{n+1}; either child may be missing.
			if(CommonIncludes.getChildGameObject(building_image,"res"+building_config.tmp_value1)){
				CommonIncludes.setAllChildVisible(CommonIncludes.getChildGameObject(building_image,"res"+building_config.tmp_value1), false);
			}
		
			if(CommonIncludes.getChildGameObject(building_image,"res"+(building_config.tmp_value1+1))){
				CommonIncludes.setAllChildVisible(CommonIncludes.getChildGameObject(building_image,"res"+(building_config.tmp_value1+1)), true);
			}

			building_config.tmp_value1++;
			
			// Needed workers fall by one per step: after steps 1, 2 and 3, worker_count is 2, 1
			// and 0.
			building_config.getCurrentStage().worker_count = 3-building_config.tmp_value1;
			
			// After the third step, the counter and worker count are reset and the stage becomes
			// weather_ plus the building name, with the arrow's show animation replayed if an
			// arrow child exists.
			if(building_config.tmp_value1==3)
			{
				building_config.tmp_value1=0;
				building_config.getCurrentStage().worker_count = 3;
				this.gameObject.GetComponent<CUniversalObject>().config.setStageByName("weather_"+building_name);

				if(CommonIncludes.getChildGameObject(this.gameObject,"arrow")){
					CommonIncludes.getChildGameObject(this.gameObject,"arrow").GetComponent<Animator>().Play("show", -1, 0f);
				}
			}
		}

		public void mouseEnterUpgradeButton(){
			// The bubble shows the upgrade income from CUniversalObject and is placed just above
			// the Canvas child; the offset for the break button places its bubble below instead.
			// Both methods need a Canvas child.
			CStageUpgrade upgrade_price = this.gameObject.GetComponent<CUniversalObject>().getStageUpgradeIncome();
			Vector3 level_abs_pos = CommonIncludes.getChildGameObject(this.gameObject,"Canvas").transform.position;			
			level_abs_pos = level_abs_pos+new Vector3(0.05f,0.2f);

			CLevelController.Instance.gameObject.GetComponent<CBubble>().showButtonBubble(upgrade_price,"Upgrade_building",level_abs_pos);
		}
		
		public void mouseEnterBreakButton(){
			Vector3 level_abs_pos = CommonIncludes.getChildGameObject(this.gameObject,"Canvas").transform.position;			
			level_abs_pos = level_abs_pos+new Vector3(0.05f,-0.3f);			

			CLevelController.Instance.gameObject.GetComponent<CBubble>().showSimpleBubble("Delete_building",level_abs_pos);
		}


		public void mouseExitButton(){
			CLevelController.Instance.gameObject.GetComponent<CBubble>().hideBubble();
		}

		/// <summary>
		/// Returns the build cost of the matching build_ stage, with true passed to addResource and
		/// addInventoryObject. An atelier matches none of the checks here, so nothing is returned
		/// for it.
		/// </summary>
		public void breakBuilding(){
			CObjectConfig building_config = this.gameObject.GetComponent<CUniversalObject>().config;
			string build_name="";

			if(building_config.getCurrentStage().stage_name.Contains("mill"))
			{
				build_name="mill";
			}
			else if(building_config.getCurrentStage().stage_name.Contains("mine"))
			{
				build_name="mine";
			}
			else if(building_config.getCurrentStage().stage_name.Contains("lumbercamp"))
			{
				build_name="lumbercamp";
			}
			else if(building_config.getCurrentStage().stage_name.Contains("fairy"))
			{
				build_name="fairy";
			}

			if(build_name!="")
			{
				CStageNeed need = building_config.getStageByName("build_"+build_name).need;
				
				CLevelController.Instance.addResource(need.need_res, true);
				foreach (CObjectCount count in need.need_object) {
					CLevelController.Instance.addInventoryObject(count.object_name, count.count, true);
				}
			}

			// The mill, mine and lumbercamp image children are hidden without a null check, so
			// they must exist; fairy and atelier images are optional.
			CommonIncludes.setAllChildVisible(CommonIncludes.getChildGameObject(this.gameObject,"mill_image"), false);
			CommonIncludes.setAllChildVisible(CommonIncludes.getChildGameObject(this.gameObject,"mine_image"), false);
			CommonIncludes.setAllChildVisible(CommonIncludes.getChildGameObject(this.gameObject,"lumbercamp_image"), false);
			if(CommonIncludes.getChildGameObject(this.gameObject,"fairy_image")){
				CommonIncludes.setAllChildVisible(CommonIncludes.getChildGameObject(this.gameObject,"fairy_image"), false);
			}
			if(CommonIncludes.getChildGameObject(this.gameObject,"atelier_image")){
				CommonIncludes.setAllChildVisible(CommonIncludes.getChildGameObject(this.gameObject,"atelier_image"), false);
			}
			CommonIncludes.setAllChildVisible(CommonIncludes.getChildGameObject(this.gameObject,"main_image"), true);

			building_config.setStageByName("default_stage");

			for(int i=0;i<3;i++){
				this.gameObject.GetComponent<CUniversalObject>().showMarker_V(false);
			}

			// Removes this building as a worker target before its UI and sound are turned off.
			CUnitController.Instance.removeWorkerTarget(this.gameObject.GetComponent<CUniversalObject>(),false);

			if(CommonIncludes.getChildGameObject(this.gameObject,"Canvas")){
				CommonIncludes.getChildGameObject(this.gameObject,"Canvas").GetComponent<Canvas>().enabled=false;
			}
			if(CommonIncludes.getChildGameObject(this.gameObject,"timing")){
				CommonIncludes.getChildGameObject(this.gameObject,"timing").SetActive(false);
			}

			this.gameObject.GetComponent<CUniversalObject>().resetSound();


			AudioClip destroy_sound = Resources.Load("Destroy_building") as AudioClip;
			if(GetComponent<AudioSource>()){
				AudioSource up_sound = GetComponent<AudioSource>();
				
				// Stop comes before the clip is swapped, so any looping building sound ends and
				// the destroy clip plays once.
				up_sound.Stop();
				up_sound.clip = destroy_sound;
				up_sound.loop = false;
				up_sound.Play();
			}
		}

		/// <summary>
		/// Every check is made before anything is removed, so an unaffordable upgrade returns with
		/// resources and inventory untouched.
		/// </summary>
		public void upgradeBuilding(){
			CObjectConfig building_config = this.gameObject.GetComponent<CUniversalObject>().config;

			if(!CLevelController.Instance.getResource().isLargerThan(building_config.upgrade_price.need.need_res)){
				return;
			}

			foreach (CObjectCount need_object_in_inventory in building_config.upgrade_price.need.need_object) {
				if(CLevelController.Instance.getInventoryObjectCount(need_object_in_inventory.object_name)<need_object_in_inventory.count){
					return;
				}
			}

			CLevelController.Instance.removeResource(building_config.upgrade_price.need.need_res);

			foreach (CObjectCount need_object_in_inventory in building_config.upgrade_price.need.need_object) {
				CLevelController.Instance.removeInventoryObject(need_object_in_inventory.object_name, need_object_in_inventory.count);
			}

			string building_name = "";
			int upgrade_count = 2;
			// The promised income is captured before upgrade_price is replaced, then written into
			// the default stage as the building's new base income.
			CResource old_income = building_config.upgrade_price.income;

			building_config.upgrade_price = new CStageUpgrade();

			if(building_config.getCurrentStage().stage_name.Contains("mill"))
			{
				building_name="mill";
				upgrade_count=CLevelController.Instance.mill_upgrade_count;
				building_config.getStageByName("default_mill").income.income_res = old_income;
				building_config.getStageByName("default_mill").income.addResourcePercent(CLevelController.Instance.bonus_income_resource_percent);
				building_config.upgrade_price.need.need_res = new CResource(0,80,30,0,0);
				building_config.upgrade_price.need.need_object.Add(new CObjectCount("decor", 1));
				building_config.upgrade_price.income.food=40;
			}
			else if(building_config.getCurrentStage().stage_name.Contains("mine"))	
			{
				building_name="mine";
				upgrade_count=CLevelController.Instance.mine_upgrade_count;
				building_config.getStageByName("default_mine").income.income_res = old_income;
				building_config.getStageByName("default_mine").income.addResourcePercent(CLevelController.Instance.bonus_income_resource_percent);
				building_config.upgrade_price.need.need_res = new CResource(0,80,30,0,0);
				building_config.upgrade_price.need.need_object.Add(new CObjectCount("decor", 1));
				building_config.upgrade_price.income.stone=40;
			}
			else if(building_config.getCurrentStage().stage_name.Contains("lumbercamp"))
			{
				building_name="lumbercamp";
				upgrade_count=CLevelController.Instance.lumbercamp_upgrade_count;
				building_config.getStageByName("default_lumbercamp").income.income_res = old_income;
				building_config.getStageByName("default_lumbercamp").income.addResourcePercent(CLevelController.Instance.bonus_income_resource_percent);
				building_config.upgrade_price.need.need_res = new CResource(80,0,30,0,0);
				building_config.upgrade_price.need.need_object.Add(new CObjectCount("decor", 1));
				building_config.upgrade_price.income.wood=40;
			}
			else if(building_config.getCurrentStage().stage_name.Contains("fairy"))
			{
				building_name="fairy";
				upgrade_count=CLevelController.Instance.fairy_upgrade_count;
				building_config.getStageByName("default_fairy").income.income_res = old_income;
				building_config.getStageByName("default_fairy").income.income_object.Clear();
				// Crystals use the pre-increment tmp_value2: after buildingReady resets it to 0,
				// the first upgrade yields 2 crystals, the next 3, and so on.
				building_config.getStageByName("default_fairy").income.income_object.Add(new CObjectCount("crystals",building_config.tmp_value2+2));		
				building_config.upgrade_price.need.need_res = new CResource(70,0,0,0,0);
				building_config.upgrade_price.need.need_object.Add(new CObjectCount("fairy", 3));
			}
			else if(building_config.getCurrentStage().stage_name.Contains("atelier"))
			{
				building_name="atelier";
				upgrade_count=CLevelController.Instance.atelier_upgrade_count;
				building_config.getStageByName("buy_atelier").income.income_object.Clear();
				building_config.getStageByName("buy_atelier").income.income_object.Add(new CObjectCount("rag",building_config.tmp_value2+2));	
				building_config.upgrade_price.need.need_res = new CResource(0,60,60,0,0);
			}

			// tmp_value2 is capped at upgrade_count, so stage animations never go past
			// "stage"+upgrade_count.
			if(building_config.tmp_value2<upgrade_count){
				building_config.tmp_value2++;
			}

			GameObject building_image = CommonIncludes.getChildGameObject(this.gameObject,building_name+"_image");
			// For example, the first upgrade raises tmp_value2 to 1 and plays stage1.
			building_image.GetComponent<Animator>().Play("stage"+building_config.tmp_value2, -1, 0f);

			if(CommonIncludes.getChildGameObject(this.gameObject,"main_particle")){
				// Clear before Play restarts the particle burst even if a previous one is still
				// running.
				CommonIncludes.getChildGameObject(this.gameObject,"main_particle").GetComponent<ParticleSystem>().Clear();
				CommonIncludes.getChildGameObject(this.gameObject,"main_particle").GetComponent<ParticleSystem>().Play();
			}

			AudioClip build_sound = Resources.Load("Restore_building") as AudioClip;
			if(GetComponent<AudioSource>()){
				AudioSource up_sound = GetComponent<AudioSource>();
				
				up_sound.Stop();
				up_sound.clip = build_sound;
				up_sound.loop = false;
				up_sound.Play();
			}

			// At the cap, the button image is hidden and the bubble closed. Otherwise the bubble
			// is refreshed with the new price, since the pointer is still over the button.
			if(building_config.tmp_value2==upgrade_count){
				CommonIncludes.getChildGameObject(this.gameObject,"upgrade_button").GetComponent<Image>().enabled=false;
				this.mouseExitButton();
			}
			else{
				this.mouseEnterUpgradeButton();
			}
		}

		public void oldmanGoHome(){
			int exit_point=0;
			CObjectConfig building_config = this.gameObject.GetComponent<CUniversalObject>().config;
			// With no second_point child, the move goes to waypoint 0.
			if(CommonIncludes.getChildGameObject(this.gameObject,"second_point")){
				exit_point = CWaypoins.Instance.getNearPoint(CommonIncludes.getChildGameObject(this.gameObject,"second_point").transform.position);
			}
			
			is_object_move=true;
			this.gameObject.GetComponent<CPeople>().setStaticState("run");
			this.gameObject.GetComponent<CPeople>().moveTo(exit_point);
		}

		public void workerGoToCastle(){
			CObjectConfig building_config = this.gameObject.GetComponent<CUniversalObject>().config;

			is_worker_move_home=true;

			// Reparents the worker under CUnitController before it walks away.
			this.gameObject.transform.parent = CUnitController.Instance.transform;

			this.gameObject.GetComponent<CWorker>().setStaticState("run");
			// The offset argument -1 is passed to getCastleWorkerOffset as is; Update then
			// finishes the return when the move ends.
			this.gameObject.GetComponent<CWorker>().moveTo(CUnitController.Instance.getPlacePos(),CUnitController.Instance.getCastleWorkerOffset(-1));
			this.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
		}

		/// <summary>
		/// Turns off the BoxCollider2D of every listed object, except those whose config is named
		/// fog, that overlaps this object's BoxCollider2D. If this object is in objects_list, its
		/// own collider is turned off as well.
		/// </summary>
		public void startDustIntersects(){
			for(int i=0;i<CLevelController.Instance.objects_list.Count;++i){
				if(CLevelController.Instance.objects_list[i].gameObject.GetComponent<BoxCollider2D>()){
					Bounds curObj_bounds= CLevelController.Instance.objects_list[i].gameObject.GetComponent<BoxCollider2D>().bounds;
					if(CLevelController.Instance.objects_list[i].config.name!="fog"){
						if(this.gameObject.GetComponent<BoxCollider2D>().bounds.Intersects(curObj_bounds)){
							Debug.Log("Intersects "+CLevelController.Instance.objects_list[i].name);
							CLevelController.Instance.objects_list[i].gameObject.GetComponent<BoxCollider2D>().enabled=false;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Uses the same overlap test, so the objects must not move between start and finish or
		/// some colliders stay off. A disabled collider has empty bounds, so each is read while on.
		/// </summary>
		public void finishDustIntersects(){
			// This object's collider is turned on before the loop, because its bounds are the ones
			// tested against every other object.
			this.gameObject.GetComponent<BoxCollider2D>().enabled=true;
			for(int i=0;i<CLevelController.Instance.objects_list.Count;++i){
				BoxCollider2D curObj_collider= CLevelController.Instance.objects_list[i].gameObject.GetComponent<BoxCollider2D>();
				if(curObj_collider){
					bool was_enabled=curObj_collider.enabled;
					curObj_collider.enabled=true;
					Bounds curObj_bounds= curObj_collider.bounds;
					// The earlier state is restored right after reading the bounds, so only
					// objects that overlap end up enabled by the line below.
					curObj_collider.enabled=was_enabled;
					if(CLevelController.Instance.objects_list[i].config.name!="fog"){
						if(this.gameObject.GetComponent<BoxCollider2D>().bounds.Intersects(curObj_bounds)){
							CLevelController.Instance.objects_list[i].gameObject.GetComponent<BoxCollider2D>().enabled=true;
						}
					}
				}
			}
		}
	}
}
