using UnityEngine;

/*
 *  SWE (Spin Wheel Effect)
 * 
 * SWE has 3 visual spin effects. You can combine all of them or use any single one separately.
 * Spin Blur: A radial blur is applied to simulate the effect of the rim, brake disc, and spokes (this only works if the textures are UV-mapped correctly).
 * Directional Blur: A more "fake" but effective looking directional blur. It will simulate a big amount of rubber spotted around the tyre.
 * Spin Model/Texture: Swaps the current wheel static texture or model with another spinning one. The spinning model will pseudo-spin itself corresponding to the current angular speed of the wheels.
 * You can access to the effects individually to be able to create custom made tyres, for example by adding character-like models that spin while the wheels rotate, fire coming out of the tyre, creative lights, etc.
 */

public class SpinEffect : MonoBehaviour {


	public TextAsset loadConfig;

    #region Variables

	public enum SamplesDistribution { Linear, SquareRoot, CubeRoot, Logarithm, FourthRoot }

    [Tooltip("Array of all the wheels that will be affected by this settings of S.W.E. All these wheels must have a SpinWheel.cs script attached with the same values (so they will use the same 3D model)")]
	public SpinWheel[] wheels;		// Array of all the wheels. Ideally, all these wheels will have the same spokes, spokesSpin, and brakeDisk objects and materials, but they can vary in size and rotation axis.

	[Tooltip("Number of spokes. If this value is 0 or a wrong number there may be some bad position approximations in the blurred textures.")]
	public int spokesNo;		// Number of spokes of the rims mesh
    
	public Shader shaderUnlit;
	public Shader shaderDirectionalBlur;
	public Shader shaderSpinBlur;
	public Shader shaderPackNormals;
	public Shader shaderUnpackNormals;

	[HideInInspector]
	public float memorySize;	// Memory usage in MB.

	Texture tex_SpokesRim;		// original texture for SpokesRim spin

	[Tooltip("The original diffuse texture for the rim. Optional: if null no diffuse will be applied.")]
	public Texture tex_Rim;			// original texture for Rim Diffuse texture

	[Tooltip("The original diffuse texture for the spokes. Optional: if null no diffuse will be applied.")]
	public Texture tex_Spokes;		// original texture for the spokes

	[Tooltip("The original diffuse texture for the tread. Optional: if null no diffuse will be applied.")]
	public Texture tex_Tread_Diffuse;			// original texture for Tread (Directional Blur)
	[Tooltip("The original bump texture for the tyre. Optional: if null no diffuse will be applied.")]
	public Texture tex_Tread_Bump;			// original texture for Tread (Directional Blur)
	
	[Tooltip("The original diffuse texture for the tyre. Optional: if null no bump map will be applied.")]
	public Texture tex_Tyre_Diffuse;		// original diffuse texture for Tyre
	[Tooltip("The original bump texture for the brake disk. Optional: if null no diffuse will be applied.")]
	public Texture tex_Tyre_Bump;		// original bump texture for Tyre
	
	[Tooltip("The original diffuse texture for the brake disk. Optional: if null no diffuse will be applied.")]
	public Texture tex_BrakeDisk_Diffuse;
	[Tooltip("The original bump texture for the brake disk. Optional: if null no bump map will be applied.")]
	public Texture tex_BrakeDisk_Bump;
	
	[Tooltip("Downsample factor for the rim textures. This will affect diffuse map, if any.")]
	public int downSample_Rim;			// downsample exponent for Rim
	[Tooltip("Downsample factor for the tyre textures. This will affect both the diffuse and the bump maps, if any.")]
	public int downSample_Tyre;			// downsample exponent for Tyre
	[Tooltip("Downsample factor for the tread textures. This will affect both the diffuse and the bump maps, if any.")]
	public int downSample_Tread;			// downsample exponent for Tread
	[Tooltip("Downsample factor for the brake disk textures. This will affect both the diffuse and the bump maps, if any.")]
	public int downSample_BrakeDisk;	// downsample exponent for BrakeDisk

	[Tooltip("All the generated diffuse textures for the rim. This must be set. Optional: if null no diffuse will be applied.")]
	public Texture[] textures_Rim;	// All the generated Rim textures
	[Tooltip("All the generated diffuse textures for the spokes. This must be set.")]
	public Texture[] textures_SpokesSpin;	// All the generated SpokesSpin textures

	[Tooltip("All the generated diffuse textures for the tread. Optional: if null no diffuse will be applied.")]
	public Texture[] textures_Tread_Diffuse;	// All the generated Tread textures
	[Tooltip("All the generated diffuse textures for the tread. Optional: if null no bump map will be applied.")]
	public Texture[] textures_Tread_Bump;	// All the generated Tread textures

	[Tooltip("All the generated diffuse textures for the tyre. Optional: if null no diffuse will be applied.")]
	public Texture[] textures_Tyre_Diffuse;	// All the generated Tyre textures
	[Tooltip("All the generated diffuse textures for the tyre. Optional: if null no bump map will be applied.")]
	public Texture[] textures_Tyre_Bump;	// All the generated Tyre textures
	
	[Tooltip("All the generated diffuse textures for the brake disk. Optional: if null no diffuse will be applied.")]
	public Texture[] textures_BrakeDisk_Diffuse;	// All the generated BrakeDisk textures
	[Tooltip("All the generated diffuse textures for the brake disk. Optional: if null no bump map will be applied.")]
	public Texture[] textures_BrakeDisk_Bump;	// All the generated BrakeDisk textures

	RenderTexture[] textures_Angle;		// used in GenerateTextures(), useful for adaptiveOcclusion adjustment

	RenderTexture blitTex_SpokesSpin;	// blitTex to use in SpokesSpin
	RenderTexture blitTex_Rim;		// blitTex to use in Rim Diffuse texture
	
	RenderTexture blitTex_Tread_Diffuse;		// blitTex to use in Tread
	RenderTexture blitTex_Tread_Bump;		// blitTex to use in Tread

	RenderTexture blitTex_Tyre_Diffuse;			// blitTex to use in Tyre Diffuse texture
	RenderTexture blitTex_Tyre_Bump;			// blitTex to use in Tyre Bump texture
	
	RenderTexture blitTex_BrakeDisk_Diffuse;			// blitTex to use in BrakeDisk Diffuse texture
	RenderTexture blitTex_BrakeDisk_Bump;		// blitTex to use in BrakeDisk Bump texture
	
	RenderTexture blitTex_Unpack;		// blitTex to use in the unpacking process used in "NormalBlit"
	RenderTexture blitTex_Blur;			// blitTex to use in the blur used og the normalmap in "NormalBlit"
	
	Material blitMat_SpokesSpin;
	Material blitMat_Rim;				// Mat to be used in spinblur for the Rim Diffuse texture
	
	Material blitMat_Tread_Diffuse;				// Mat to be used in directional blur for Tread
	Material blitMat_Tread_Bump;				// Mat to be used in directional blur for Tread

	Material blitMat_Tyre_Diffuse;				// Mat to be used in spinblur for the Tyre 
	Material blitMat_Tyre_Bump;				// Mat to be used in spinblur for the Tyre 

	Material blitMat_BrakeDisk_Diffuse;				// Mat to be used in spinblur for the BrakeDisk 
	Material blitMat_BrakeDisk_Bump;				// Mat to be used in spinblur for the BrakeDisk 

	Material blitMat_Unpack;			// Mat to unpack normalmaps
	Material blitMat_Pack;				// Mat to pack normalmaps

	bool rimHasDiffuse;			// Cheks if the rim has diffuse
	bool spokesHasDiffuse;		// Cheks if the spokes has diffuse
	bool tyreHasDiffuse;	// Cheks if the tyre has diffuse
	bool tyreHasBump;		// Cheks if the tyre has bump
	bool treadHasDiffuse;	// Cheks if the tread has diffuse
	bool treadHasBump;		// Cheks if the tread has bump
	bool brakeDiskHasDiffuse;	// Cheks if the brakeDisk has diffuse
	bool brakeDiskHasBump;			// Cheks if the brakeDisk has bump
	
	public Material matRim;				// The material of the rim
	public Material matSpokes;				// The material of the spokes
	public Material matSpokesSpin;				// The material of the spinBlurred spokes
	public Material matTyre;				// The material of the tyre
	public Material matTread;				// The material of the tread
	public Material matBrakeDisk;				// The material of the brakeDisk
	
	float camAngle;			// current camera's angle, used for adaptiveOcclusion
    #endregion

    #region Public Variables

	public string configName = string.Empty;

	[Tooltip("If true, the original textures will be grabbed from the materials maps. Else, you'll have to manually choose the textures.")]
	public bool autoGrabTextures = true;		// should the original textures be grabbed from the materials automatically?

	[Tooltip("If true, all the generated textures will be compressed in the DXT format. Since DXT is a lossy compression, it will slightly reduce the quality of the textures but it will reduce the memory usage. The the compression will take a small time per texture, depending on the original texture's size.")]
	public bool compressTextures = true;		// Should the texture be DXT compressed?

	[Tooltip("If true, it enables Adaptive Occlusion. This adds extra alpha to the spinning mesh accordingly to the angle between the wheel and the camera's view. This adds some realism to the effect, since it simulates the occlusion the side faces of the spokes create on the inner parts of the wheel when you see the wheel from the side. Doesn't work on double-sided spokes, i.e. plane propeller.")]
	public bool adaptiveOcclusion = true;	// Should the spin texture be darkened by the camera's angle?

	[Tooltip("The maximum alpha to add to the spokes spin model")]
	[Range(0f,1f)]
	public float maxAdaptiveOcclusion = 0.5f;	// Max alpha added by the adaptive occlusion

	// Enumeration of all distribution curve
	public SamplesDistribution samplesDistribution = SamplesDistribution.CubeRoot;

	// SpokesRim resolution. Could be set from 8 to 512.
	[Tooltip("Resolution of the generated spin texture.")]
	public int resolution_SpokesRim = 128;	// Resolution of SpokesRim

	// Downsampling values to get each texture.
	public int ds_Rim = 1;		// Rim downsampling value. Could be from 1 to 16.
	public int ds_Tyre = 1;			// Tyre downsampling value. Could be from 1 to 16.
	public int ds_Tread = 1;
	public int ds_BrakeDisk = 1;	// BrakeDsik downsampling value. Could be from 1 to 16.

	[Tooltip("The maximum radial blur angle to be used for the spin-blurred textures")]
	[Range(0f,360f)]
	public int maxBlur = 90;		// Max blur to render.

	[Tooltip("The alpha channel of the spin texture will be multiplied by this value.")]
	[Range(1f,10)]
	public float alphaMultiplier = 1.5f;		// Alpha multiplyer (mostly for SpokesSpin)

	[Tooltip("The minimum opacity value for the spokes model when fading out. Using 0 will completely fade the object.")]
	[Range(0f,0.3f)]
	public float minOpacity = 0.1f;		// Min opacity when the wheel is about to reach the spinning speed

	int blurDownSample = 1;			// Downsample used when blurring some textures. Must be 1.

	[Range(1, 360)]
	public int samples = 10;		// Number of samples

	[Tooltip("Minimum speed to reach to blur the wheels.")]
	[Range(0f,50)]
	public float minSpeed = 10f;		// Minimum speed to reach before the wheels start to blur.

	[Tooltip("Speed limit of the effect when effectSpeed is 1. At this speed the blur will be always equal to maxBlur.")]
	[Range(0f,300)]
	public float maxSpeed = 50;		// Maximum speed before the effect reaches the max blur.

	public bool standardShader = true;		// Old version of the spokes wheel with premultiplied alpha sometimes doesn't work (in Unity 3.x), so I added the posibility to use make it work again.

    #endregion


    /// <summary>
    /// Changes the range.
    /// </summary>
    /// <returns>The range.</returns>
    /// <param name="value">Value.</param>
    /// <param name="from1">From1.</param>
    /// <param name="to1">To1.</param>
    /// <param name="from2">From2.</param>
    /// <param name="to2">To2.</param>
    float ChangeRange(float value, float from1, float to1, float from2, float to2) {
		// A linear remap from [from1, to1] onto [from2, to2], for example 5 in [0, 10] to [0, 90]
		// gives 45. It divides by zero when from1 equals to1.
		return ((value - from1) / (to1-from1)) * (to2 - from2) + from2;
	}
	/// <summary>
	/// Gets the material from a renderer.
	/// </summary>
	/// <returns>The material.</returns>
	/// <param name="r">Renderer.</param>
	/// <param name="name">Name.</param>
	public Material GetMaterial (Renderer r, string name) {
		foreach (Material m in r.materials) {
			// Unity adds " (Instance)" to per-renderer material copies, so the suffix is removed
			// from both names before comparing. The first match is returned, or null when none
			// matches.
			string s1 = m.name.Replace(" (Instance)", string.Empty);
			string s2 = name.Replace(" (Instance)", string.Empty);
			if (s1.Equals(s2)) {
				return m;
			}
		}
		return null;
	}

    // Initializes all the public variables and generates the textures.
    public void Start () {


		shaderUnlit = Shader.Find ("SWE/Unlit");
		shaderDirectionalBlur = Shader.Find ("SWE/DirectionalBlur");
		shaderSpinBlur = Shader.Find ("SWE/SpinBlur");
		shaderPackNormals = Shader.Find ("SWE/PackNormals");
		shaderUnpackNormals = Shader.Find ("SWE/UnpackNormals");

		#region Cleanup

		if (blitMat_Rim != null) {
			Destroy(blitMat_Rim);
		}
		if (blitMat_SpokesSpin != null) {
			Destroy(blitMat_SpokesSpin);
		}
		if (blitMat_Tyre_Bump != null) {
			Destroy(blitMat_Tyre_Bump);
		}
		if (blitMat_Tyre_Diffuse != null) {
			Destroy(blitMat_Tyre_Diffuse);
		}
		if (blitMat_Tread_Bump != null) {
			Destroy(blitMat_Tread_Bump);
		}
		if (blitMat_Tread_Diffuse != null) {
			Destroy(blitMat_Tread_Diffuse);
		}
		if (blitMat_BrakeDisk_Bump != null) {
			Destroy(blitMat_BrakeDisk_Bump);
		}
		if (blitMat_BrakeDisk_Diffuse != null) {
			Destroy(blitMat_BrakeDisk_Diffuse);
		}
		if (blitMat_Unpack != null) {
			Destroy(blitMat_Unpack);
		}
		if (blitMat_Pack != null) {
			Destroy(blitMat_Pack);
		}
		
		// DeleteGeneratedTextures only frees the tread, tyre and brake-disk arrays while their Has
		// flags are set, so it has to run before the flags are worked out again below.
		DeleteGeneratedTextures ();
		#endregion

		// SWE requires at least one SpinWheel object to work.
		if (wheels == null || wheels.Length <= 0) {
			Debug.LogError("SWE: No SpinWheel objects set. Please, provide some valid SpinWheel objects.");
			return;
		}
		
		// The downsample values multiply exponentially by the power of 2.
		ds_Rim = (int)Mathf.Pow(2f, downSample_Rim);	
		ds_Tyre = (int)Mathf.Pow(2f, downSample_Tyre);
		ds_Tread = (int)Mathf.Pow(2f, downSample_Tread);
		ds_BrakeDisk = (int)Mathf.Pow(2f, downSample_BrakeDisk);
		
		// If the user decides that the original textures should be grabbed automatically we get them from the materials and check if each wheel part has any of the textures needed.
		if(autoGrabTextures){
			// Only the first wheel is inspected; every wheel is assumed to carry the same
			// materials as wheels[0].
			SpinWheel w = wheels[0];
			Material m;
			
			if (w.rim) {
				m = GetMaterial(w.rim, matRim.name);
				// A material counts as having a texture only when the property exists and is set,
				// so a shader without _MainTex never triggers generation for that part.
				rimHasDiffuse = ( m.HasProperty("_MainTex") && m.GetTexture("_MainTex") != null);
			}
			if (w.spokes) {
				m = GetMaterial(w.spokes, matSpokes.name);
				spokesHasDiffuse = ( m.HasProperty("_MainTex") && m.GetTexture("_MainTex") != null);
			}
			if (w.tyre) {
				m = GetMaterial(w.tyre, matTyre.name);
				tyreHasDiffuse = ( m.HasProperty("_MainTex") && m.GetTexture("_MainTex") != null);
				tyreHasBump = ( m.HasProperty("_BumpMap") && m.GetTexture("_BumpMap") != null);
				
				m = GetMaterial(w.tyre, matTread.name);
				treadHasDiffuse = ( m.HasProperty("_MainTex") && m.GetTexture("_MainTex") != null);
				treadHasBump = ( m.HasProperty("_BumpMap") && m.GetTexture("_BumpMap") != null);
			}
			if (w.brakeDisk) {
				m = GetMaterial(w.brakeDisk, matBrakeDisk.name);
				brakeDiskHasDiffuse = ( m.HasProperty("_MainTex") && m.GetTexture("_MainTex") != null);
				brakeDiskHasBump = ( m.HasProperty("_BumpMap") && m.GetTexture("_BumpMap") != null);
			}
		}else{ // If the user decided to manually provide the original textures we check each texture is set. 
			rimHasDiffuse = (tex_Rim != null);
			spokesHasDiffuse = (tex_Spokes != null);
			tyreHasDiffuse = (tex_Tyre_Diffuse != null);
			tyreHasBump = (tex_Tyre_Bump != null);
			treadHasDiffuse = (tex_Tread_Diffuse != null);
			treadHasBump = (tex_Tread_Bump != null);
			brakeDiskHasDiffuse = (tex_BrakeDisk_Diffuse != null);
			brakeDiskHasBump = (tex_BrakeDisk_Bump != null);
		}
		
		// Both the auto-grab and the manual provide will generate the spin texture (the model textured with the spin texture will be generated by the spin-blur portion of the code), since this is needed anyways.
		GenerateTextures ();
	}

    private void OnApplicationQuit()
    {
        DeleteGeneratedTextures();
    }

    private void OnDestroy()
    {
        DeleteGeneratedTextures();
    }

    /// <summary>
    /// Every frame, the code will check the speed of the wheels and use the correct textures to achieve the corresponding spin effect. This could be improved by various means of optimization.
    /// </summary>
    void Update () {
		// Update stops for all wheels when the first wheel has no spokes, and the loop below uses
		// each wheel's spokes without checking.
		if (wheels == null || wheels.Length <= 0) {
			return;
		}
		SpinWheel w = wheels [0];


	
		if (!w.spokes) {
			Debug.LogError ("SWE: No spokes object set. Please, provide a valid spokes object for each wheel.");
			return;
		}

		Material m;
		int index;

		Color c;

		int j = 0;
		foreach (SpinWheel wheel in wheels) {
			float speed = wheel.speed;
			// msSpeed turns speed into a sample index: speed 30 with maxSpeed 50 and samples 10
			// gives ceil(30/50*10 - 2) = 4. At or below minSpeed it stays 0, and past maxSpeed it
			// grows beyond samples, so every lookup clamps it to [0, samples].
			float msSpeed = (speed > minSpeed) ? Mathf.Ceil(speed / maxSpeed * samples - 2f) : 0;
			
			if (wheel.spokesSpin && wheel.spokes) {
			    
				if (!standardShader) {
					m = GetMaterial(wheel.spokesSpin, matSpokesSpin.name);
					if (wheel.speed < minSpeed) {
						index = 0;
					}else{
						// The non-standard path clamps to at least 1, so once past minSpeed it
						// never shows the unblurred sample 0 even when msSpeed rounds down to 0 or
						// below.
						index = (int) Mathf.Clamp(msSpeed, 1f,  samples);
					}
					
					if (adaptiveOcclusion) {
						// A negative x scale mirrors the wheel, so the axle vector is flipped to
						// keep the angle measured from the same side of the wheel.
						Vector3 x = (wheel.transform.localScale.x < 0) ? -wheel.transform.right : wheel.transform.right;
						camAngle = Vector3.Angle(x, Camera.main.transform.position - wheel.transform.position);
						// maxBlur minus the sample's blur is passed on as AngleTex's blur, so the
						// darkening weight follows the speed of the chosen texture.
						AngleTex (textures_SpokesSpin [index], textures_Angle[j], camAngle, maxBlur - GetSpeedFromSample (index, samplesDistribution));
						m.SetTexture ("_MainTex", textures_Angle[j]);
					} else {
						m.SetTexture ("_MainTex", textures_SpokesSpin [index]);
					}
					
					if (speed >= minSpeed) {
						wheel.spokes.gameObject.SetActive(false);
						wheel.spokesSpin.gameObject.SetActive (true);
					} else {
						wheel.spokes.gameObject.SetActive(true);
						wheel.spokesSpin.gameObject.SetActive (false);
					}
				} else {
					if(wheel.spokesSpin == null){
						Debug.Log("No SpokesSpin mesh");
					}
					if(matSpokesSpin == null){
						Debug.Log("No mat for SpokesSpin");
					}
					m = GetMaterial(wheel.spokesSpin, matSpokesSpin.name);
					m.SetInt( "_ZWrite", 1);
					
					Color color = m.GetColor("_Color");
					
					if (wheel.speed < minSpeed) {
						index = 0;
					}else{
						// The standard path may pick index 0 above minSpeed; there the fade of the
						// spin model's alpha hides the static look instead.
						index = (int) Mathf.Clamp(msSpeed, 0f,  samples);
					}
					
					if (adaptiveOcclusion) {
						Vector3 x = (wheel.transform.localScale.x < 0) ? -wheel.transform.right : wheel.transform.right;
						camAngle = Vector3.Angle(x, Camera.main.transform.position - wheel.transform.position);
						AngleTex (textures_SpokesSpin [index], textures_Angle[j], camAngle, maxBlur - GetSpeedFromSample (index, samplesDistribution));
						m.SetTexture ("_MainTex", textures_Angle[j]);
					} else {
						m.SetTexture ("_MainTex", textures_SpokesSpin [index]);
					}
					
					// Above minSpeed the spin model fades in at 0.4 alpha per speed unit: 2.5
					// units past minSpeed it is fully opaque.
					m.SetColor("_Color", new Color(color.r, color.g, color.b, Mathf.Clamp01 ((speed - minSpeed) * 0.4f) ) );
				}
				
			}
			
			if (wheel.rim) {
				m = GetMaterial(wheel.rim, matRim.name);
				
				index = (int) Mathf.Clamp(msSpeed, 0f,  samples);
				if (rimHasDiffuse) {
					m.SetTexture ("_MainTex", textures_Rim[index]);
				}
			}
			
			if (wheel.tyre) {
				m = GetMaterial(wheel.tyre, matTyre.name);
				
				index = (int) Mathf.Clamp(msSpeed, 0f,  samples);

				if (tyreHasDiffuse) {
					m.SetTexture ("_MainTex", textures_Tyre_Diffuse[index]);
				}
				if (tyreHasBump) {
					m.SetTexture ("_BumpMap", textures_Tyre_Bump[index]);
				}
				
				m = GetMaterial(wheel.tyre, matTread.name);
				
				index = (int) Mathf.Clamp(msSpeed, 0f,  samples);
				
				if (treadHasDiffuse) {
					m.SetTexture ("_MainTex", textures_Tread_Diffuse[index]);
				}
				if (treadHasBump) {
					m.SetTexture ("_BumpMap", textures_Tread_Bump[index]);
				}
			}
			
			if (wheel.brakeDisk) {
				m = GetMaterial(wheel.brakeDisk, matBrakeDisk.name);
				
				index = (int) Mathf.Clamp(msSpeed, 0f,  samples);
				if (brakeDiskHasDiffuse) {
					m.SetTexture ("_MainTex", textures_BrakeDisk_Diffuse[index]);
				}
				if (brakeDiskHasBump) {
					m.SetTexture ("_BumpMap", textures_BrakeDisk_Bump[index]);
				}
			}
			
			
			
			
			if (wheel.rimCenter) {
				if (!standardShader) {
					if (speed >= minSpeed) {
						wheel.rimCenter.gameObject.SetActive(true);
					} else {
						wheel.rimCenter.gameObject.SetActive(false);
					}
				} else {
					if (speed > 0) {
						wheel.rimCenter.gameObject.SetActive(true);
					} else {
						wheel.rimCenter.gameObject.SetActive(false);
					}
					
					c = wheel.rimCenter.material.GetColor("_Color");
					// The rim center gains 0.2 alpha per unit past minSpeed, so it takes 5 units
					// to become solid. Below minSpeed the value is negative.
					wheel.rimCenter.material.SetColor("_Color", new Color(c.r, c.g, c.b, (speed - minSpeed) * 0.2f) );
					
						// The blend mode follows the alpha read before this frame's write, so
						// switching modes lags the colour by one frame.
						if (c.a >= 0.9f) {
							SetOpaque(wheel.rimCenter.material);
						} else {
							SetFade(wheel.rimCenter.material);
						}
				}
			}
			
			if (!standardShader) {
				if (speed > minSpeed) {
					wheel.spokes.gameObject.SetActive(false);
				} else {
					wheel.spokes.gameObject.SetActive(true);
				}
			}else{
				if (speed > minSpeed) {
					
					// Spokes alpha is 1 + minOpacity - alpha. At the start it is slightly above 1,
					// and it reaches minOpacity 5 units past minSpeed, then stays there.
					float alpha = (speed - minSpeed) * 0.2f;
					foreach(Material mat in wheel.spokes.materials){
						c = mat.GetColor("_Color");
						
							// For a small fade the spokes stay in opaque mode, which avoids
							// sorting problems; from alpha 0.2 on they switch to alpha blending.
							if (alpha < 0.2f) {
								SetOpaque(mat);
							} else {
								SetFade(mat);
							}
						
						mat.SetColor("_Color", new Color(c.r, c.g, c.b, Mathf.Max(1f + minOpacity - alpha, minOpacity) ) );
					}
				} else {
					foreach(Material mat in wheel.spokes.materials){
						c = mat.GetColor("_Color");
						mat.SetColor("_Color", new Color(c.r, c.g, c.b, 1f ) );
						mat.SetInt( "_ZWrite", 1);
					}
				}
			}
			
			
			j++;
		}


    }

    /// <summary>
    /// Sets the material to opaque mode.
    /// </summary>
    /// <param name="m">Material.</param>
    void SetOpaque(Material m) {
		m.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
		m.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
		m.SetInt("_ZWrite", 1);
		m.DisableKeyword("_ALPHATEST_ON");
		m.DisableKeyword("_ALPHABLEND_ON");
		m.DisableKeyword("_ALPHAPREMULTIPLY_ON");
		// A renderQueue of -1 hands the queue back to the shader's own setting.
		m.renderQueue = -1;
	}

    /// <summary>
    /// Sets the material alpha blend mode.
    /// </summary>
    /// <param name="m">Material.</param>
    void SetFade(Material m)
    {
		m.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
		m.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
		m.SetInt("_ZWrite", 0);
		m.DisableKeyword("_ALPHATEST_ON");
		m.EnableKeyword("_ALPHABLEND_ON");
		m.DisableKeyword("_ALPHAPREMULTIPLY_ON");
		// 3000 is Unity's Transparent queue, so faded parts draw after opaque geometry.
		m.renderQueue = 3000;
	}
    
    /// <summary>
    /// Converts the RenderTexture to Texture2D.
    /// </summary>
    /// <returns>The Texture2D.</returns>
    /// <param name="rt">RenderTexture.</param>
    Texture2D RenderTextureToTexture2D(RenderTexture rt) {
		Texture2D tex = new Texture2D (rt.width, rt.height, TextureFormat.ARGB32, false);
		RenderTexture.active = rt;
		tex.ReadPixels(new Rect(0,0, rt.width, rt.height), 0, 0);
		tex.Apply();
		RenderTexture.active = null;
		return tex;
	}
	
	/// <summary>
	/// Generates the SpokesRim texture in three different steps.
	/// </summary>
	void GenerateSpinTexture() {
		DeleteGeneratedSpinTexture();
		// generation of the SpokesRim texture:
		// create the camera
		GameObject camGO = new GameObject();
		camGO.AddComponent<Camera>();
		Camera cam = camGO.GetComponent<Camera>();
		Transform camT = camGO.GetComponent<Transform>();
		
		// set camera values
		cam.cullingMask = int.MinValue;
		cam.orthographic = true;
		cam.tag = "MainCamera";
		
		Color spokesColor = GetMaterial(wheels[0].spokes, matSpokes.name).GetColor("_Color");
		// The clear colour is the spokes' colour with zero alpha, so blurring the edges against
		// the background mixes toward the spokes' hue instead of black.
		cam.backgroundColor = new Color(spokesColor.r, spokesColor.g, spokesColor.b, 0f);	// Spokes color with 0 alpha
		cam.renderingPath = RenderingPath.Forward;
		cam.clearFlags = CameraClearFlags.SolidColor;
		
		// Create the render texture
		int res = resolution_SpokesRim;
		RenderTexture renderRim = new RenderTexture(res, res, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
		renderRim.antiAliasing = 8;
		renderRim.Create();
		
		// assign the whole thing to the camera
		cam.targetTexture = renderRim;
		
		// Instantiate the rims shape on camera's layer (so nothing else will be rendered)
		GameObject obj = (GameObject)Instantiate(wheels[0].spokes.gameObject);
		obj.layer = 31;		// Put in the only layer the camera renders
		
		// Apply an unlit material to the shape, preferrably with alpha
		
		Renderer rend = obj.GetComponent<Renderer>();
		
		Material[] newMats = new Material[rend.sharedMaterials.Length];
		for (int i = 0; i < newMats.Length; ++i) {
			newMats[i] = new Material(shaderUnlit);
			// New materials are indexed like the copy's sharedMaterials, so the source spokes
			// renderer must have at least as many materials, each with _Color and _MainTex.
			newMats[i].SetColor("_Color", wheels[0].spokes.sharedMaterials[i].GetColor("_Color"));
			newMats[i].SetTexture("_MainTex", wheels[0].spokes.sharedMaterials[i].GetTexture("_MainTex"));
		}
		rend.sharedMaterials = newMats;
		
		// Approximate the center shape of the wheel to punch a hole in it later. I had to create a mathematical formula based on the number of spokes to get space between them (also gets the rim's width), so the object is rendered correctly for all kind of wheels.
		float[] spHoles = new float[]{0f,1f, 0f,.5f, 0f,.19f, 0f,.099f, 0f,.0603f, 0f,.0405f, 0f,.02905f, 0.0218f};
		int spNo = (spokesNo > 14 || spokesNo < 1) ? 0 : spokesNo;
		// spNo falls back to index 0 when spokesNo is outside 1..14, and that entry adds nothing
		// to the rim's height. The table holds 15 values, so indices 0..14 stay inside it.
		float rimWidth = rend.bounds.size.y + (spHoles[spNo] / 2) * rend.bounds.size.y;
		
		// We adjust the camera to see the whole thing and not waste a lot of space in the texture.
		Bounds b = new Bounds (rend.bounds.center, new Vector3 (1f, rimWidth, rend.bounds.size.z)); 
		cam.orthographicSize = b.size.z * 0.5f;
		
		// making sure our object looks exactly at the camera
		Transform t = obj.GetComponent<Transform>();
		t.parent = cam.GetComponent<Transform>();
		// Turning it 90 degrees about y faces the wheel's side to the camera, and z = 1 puts it in
		// front of the orthographic camera.
		t.localEulerAngles = new Vector3(0f,90f,0f);
		
		// adjust the object's distance 
		t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 1f);
		
		// render to texture
		cam.Render();
		// The render target is kept as the spin source; DeleteGeneratedSpinTexture destroys it
		// before the next generation.
		tex_SpokesRim = renderRim;
		cam.targetTexture = null;
		
		// clean up
		foreach (Transform child in camT) {
			Destroy(child.gameObject);
		}
		Destroy(camGO);
		foreach (Material m in newMats) {
			Destroy(m);
		}
	}
	
	/// <summary>
	/// The final function in the generation, here we blur all the textures and store them in the corresponding array. In this function we do all the Spin-Blur, Directional-Blur, and Spin-Model-Texture sections. Check the shader code to know more about what's going on in here.
	/// </summary>
	public void GenerateTextures() {
		GenerateSpinTexture();		// First, we generate the Spin texture.
		
		// The main variables of our main wheel parts.
		SpinWheel w = wheels[0];
		
		// we get the current active RenderTexture and save it to restore it afterwards.
		RenderTexture rtTemp = RenderTexture.active;
		
		// we declare all the textures we'll use.
		textures_SpokesSpin = new Texture[samples + 1];

		if (adaptiveOcclusion) {
			// There is one angle texture per wheel, indexed by j in Update, because each wheel is
			// seen from its own angle while all wheels share the spin textures.
			textures_Angle = new RenderTexture[wheels.Length];
			for(int i= 0; i < wheels.Length; ++i){
				textures_Angle[i] = CreateRenderTexture(resolution_SpokesRim);
			}
		}
		if (rimHasDiffuse) {
			textures_Rim = new Texture[samples + 1];
		}
		if (treadHasDiffuse) {
			textures_Tread_Diffuse = new Texture[samples + 1];
		}
		if (treadHasBump) {
			textures_Tread_Bump = new Texture[samples + 1];
		}
		if (tyreHasDiffuse) {
			textures_Tyre_Diffuse = new Texture[samples + 1];
		}
		if (tyreHasBump) {
			textures_Tyre_Bump = new Texture[samples + 1];
		}
		if (brakeDiskHasDiffuse) {
			textures_BrakeDisk_Diffuse = new Texture[samples + 1];
		}
		if (brakeDiskHasBump) {
			textures_BrakeDisk_Bump = new Texture[samples + 1];
		}

		// Change the ZWrite of the spin model to 0 if we are using the Standard Shader version.
		if (standardShader) {
			// In Standard mode the spin model does not write depth while the static spokes and rim
			// center do, so the blurred overlay blends over the solid parts instead of hiding
			// them.
			Material m = GetMaterial (w.spokesSpin, matSpokesSpin.name);
			m.SetInt ("_ZWrite", 0);
		
			foreach (Material mat in w.spokes.materials){
				mat.SetInt( "_ZWrite", 1);
			}
			
			if(w.rimCenter){
				foreach(Material mat in w.rimCenter.materials){
					mat.SetInt( "_ZWrite", 1);
				}
			}
		}
		
		// Initializing blitMats
		blitMat_SpokesSpin = new Material(shaderSpinBlur);
		if (rimHasDiffuse) {
			blitMat_Rim = new Material(shaderSpinBlur);
		}
		if (treadHasDiffuse) {
			blitMat_Tread_Diffuse = new Material(shaderDirectionalBlur);
		}
		if (treadHasBump) {
			blitMat_Tread_Bump = new Material(shaderDirectionalBlur);
		}
		if (tyreHasDiffuse) {
			blitMat_Tyre_Diffuse = new Material(shaderSpinBlur);
		}
		if (tyreHasBump) {
			blitMat_Tyre_Bump = new Material(shaderSpinBlur);
		}
		if (brakeDiskHasDiffuse) {
			blitMat_BrakeDisk_Diffuse = new Material(shaderSpinBlur);
		}
		if (brakeDiskHasBump) {
			blitMat_BrakeDisk_Bump = new Material(shaderSpinBlur);
		}

		blitMat_Pack = new Material(shaderPackNormals);
		blitMat_Unpack = new Material(shaderUnpackNormals);

		// If the user decided to manully provide the textures we skip this step...
		if(autoGrabTextures){
			if (w.rim && rimHasDiffuse) {	// Each mesh is different, so we check if they exist.
				tex_Rim = matRim.GetTexture("_MainTex");	// we get the original texture from the material
			}
			if (w.tyre && treadHasDiffuse) {	// Each mesh is different, so we check if they exist.
				tex_Tread_Diffuse = matTread.GetTexture("_MainTex");	// we get the original texture from the material
			}
			if (w.tyre && treadHasBump) {	// Each mesh is different, so we check if they exist.
				tex_Tread_Bump = matTread.GetTexture("_BumpMap");	// we get the original texture from the material
			}
			if (w.tyre && tyreHasDiffuse) {	// Each mesh is different, so we check if they exist.
				tex_Tyre_Diffuse = matTyre.GetTexture("_MainTex");	// we get the original texture from the material
			}
			if (w.tyre && tyreHasBump) {	// Each mesh is different, so we check if they exist.
				tex_Tyre_Bump = matTyre.GetTexture("_BumpMap");	// we get the original texture from the material
			}
			if (w.brakeDisk && brakeDiskHasDiffuse) {	// Each mesh is different, so we check if they exist.
				tex_BrakeDisk_Diffuse = matBrakeDisk.GetTexture("_MainTex");	// we get the original texture from the material
			}
			if (w.brakeDisk && brakeDiskHasBump) {	// Each mesh is different, so we check if they exist.
				tex_BrakeDisk_Bump = matBrakeDisk.GetTexture("_BumpMap");	// we get the original texture from the material
			}
		}
		// we start creating our textures.
		for (int i = samples; i >= 0; i--) {
			
			Material m;
			
			#region Calculating "blur"
			//this is the real "blur" value. It calculates the current angle of the blur, giving more samples to smaller values for better quality. Maybe this can be improved.
			int blur;
			if(samplesDistribution == SamplesDistribution.Linear)
				blur = maxBlur - (int)ChangeRange(((float)maxBlur / (float)samples) * i, 0f, maxBlur, 0f, maxBlur);
			
			else if(samplesDistribution == SamplesDistribution.Logarithm)
				blur = maxBlur - (int)ChangeRange(Mathf.Log (((float)maxBlur / (float)samples) * i + 1), 0f, Mathf.Log (maxBlur), 0f, maxBlur);
			
			else if(samplesDistribution == SamplesDistribution.SquareRoot)
				blur = maxBlur - (int)ChangeRange(Mathf.Sqrt(((float)maxBlur / (float)samples) * i), 0f, Mathf.Sqrt (maxBlur), 0f, maxBlur);
			
			else if(samplesDistribution == SamplesDistribution.CubeRoot)
				blur = maxBlur - (int)ChangeRange(Mathf.Pow(((float)maxBlur / (float)samples) * i, 1f/3f), 0f, Mathf.Pow (maxBlur, 1f/3f), 0f, maxBlur);
			
			else
				blur = maxBlur - (int)ChangeRange(Mathf.Pow(((float)maxBlur / (float)samples) * i, 1f/4f), 0f, Mathf.Pow (maxBlur, 1f/4f), 0f, maxBlur);
			
			
			#endregion
			
			// next we set the blit texture and its downsample value. Lower downsample = more memory needed = better resolution
			// we get the target texture, pass it into the material and set all the properties. Since we just have one type shader for all textures, we just have to set the alpha texture once. The rest will be the same for all RenderTextures
			
			
			m = blitMat_SpokesSpin;
			blitTex_SpokesSpin = CreateRenderTexture(resolution_SpokesRim);
			m.SetTexture("_MainTex", blitTex_SpokesSpin);
			m.SetFloat("_Samples", blur / blurDownSample);
			m.SetFloat("_Angle",  blur);
			m.SetFloat("_Bidirectional", 1f);
			m.SetFloat("_AlphaMultiplier", alphaMultiplier);
			
			
			Graphics.SetRenderTarget(blitTex_SpokesSpin);
			// Each target is cleared to transparent black before the blit, so pooled temporary
			// textures carry no pixels left from an earlier use.
			GL.Clear(true, true, new Color(0, 0, 0, 0));  
			Graphics.Blit(tex_SpokesRim, blitTex_SpokesSpin, blitMat_SpokesSpin);		// The CONSTRUCTION PART for the spin blur texture
			// Slot samples - i puts the least blurred texture at index 0 and the most blurred at
			// index samples, because the loop runs i from samples down to 0. Update relies on this
			// order when it turns speed into an index.
			fillTexturesArray(textures_SpokesSpin, samples - i, blitTex_SpokesSpin);
			
			
			// Rims texture
			if (w.rim && rimHasDiffuse) {
				// **** We calculate the diffuse texture with radial blur ***
				Texture origDiffRim = tex_Rim;
				
				m = blitMat_Rim;
				blitTex_Rim = CreateRenderTexture(origDiffRim, ds_Rim);
				
				m.SetFloat("_Samples", blur / blurDownSample);
				m.SetFloat("_Angle", blur);
				m.SetFloat("_Bidirectional", 1f);
				m.SetFloat("_AlphaMultiplier", alphaMultiplier);
				
				Graphics.SetRenderTarget(blitTex_Rim);
				GL.Clear(true, true, new Color(0, 0, 0, 0)); 
				Graphics.Blit(origDiffRim, blitTex_Rim, m);
				
				fillTexturesArray (textures_Rim, samples - i, blitTex_Rim);
			}
			
			// Tyre texture
			if(w.tyre){
				if(treadHasDiffuse){
					// **** We calculate the diffuse texture with directional blur ***
					Texture origDiffTread = tex_Tread_Diffuse;
					
					m = blitMat_Tread_Diffuse;
					// we use an arbitrary high number for samples. The higher, the more effect we achieve
					blitTex_Tread_Diffuse = CreateRenderTexture(origDiffTread, ds_Tread);
					
					// The tread uses a directional blur with a fixed 100 samples. Strength scales
					// with blur/maxBlur, from 0 with no blur up to 10 at maxBlur.
					m.SetFloat("_Samples", 100);
					m.SetFloat("_Direction", 1f);
					m.SetFloat("_Bidirectional", 1f);
					m.SetFloat("_Strength", 10f * blur/maxBlur);
					m.SetFloat("_AlphaMultiplier", 1f);
					
					Graphics.SetRenderTarget(blitTex_Tread_Diffuse);
					GL.Clear(true, true, new Color(0, 0, 0, 0)); 
					Graphics.Blit(origDiffTread, blitTex_Tread_Diffuse, m);
					
					fillTexturesArray (textures_Tread_Diffuse, samples - i, blitTex_Tread_Diffuse);
					
				}
				if (treadHasBump) {
					
					// **** We calculate the bump texture with directional blur! ***
					Texture origBumpTread = tex_Tread_Bump;
					m = blitMat_Tread_Bump;
					
					blitTex_Tread_Bump = CreateRenderTexture(origBumpTread, ds_Tread);
					
					m.SetFloat("_Samples", 100);
					m.SetFloat("_Direction", 1f);
					m.SetFloat("_Bidirectional", 1f);
					m.SetFloat("_Strength", 10f * blur/maxBlur);
					m.SetFloat("_AlphaMultiplier", 1f);

					NormalBlit(origBumpTread, blitTex_Tread_Bump, m);
					
					fillTexturesArray (textures_Tread_Bump, samples - i, blitTex_Tread_Bump);

				}
				if (tyreHasDiffuse) {
					// **** We calculate the diffuse texture with radial blur ***
					Texture origDiffTyre = tex_Tyre_Diffuse;
					
					m = blitMat_Tyre_Diffuse;
					blitTex_Tyre_Diffuse = CreateRenderTexture(origDiffTyre, ds_Tyre);
					
					m.SetFloat("_Samples", blur / blurDownSample);
					m.SetFloat("_Angle", blur);
					m.SetFloat("_Bidirectional", 1f);
					m.SetFloat("_AlphaMultiplier", alphaMultiplier);
					
					Graphics.SetRenderTarget(blitTex_Tyre_Diffuse);
					GL.Clear(true, true, new Color(0, 0, 0, 0)); 
					Graphics.Blit(origDiffTyre, blitTex_Tyre_Diffuse, m);
					
					fillTexturesArray (textures_Tyre_Diffuse, samples - i, blitTex_Tyre_Diffuse);
					
				}
				if (tyreHasBump) {
					// **** We calculate the bump texture with radial blur ***
					Texture origBumpTyre = tex_Tyre_Bump;
					m = blitMat_Tyre_Bump;
					blitTex_Tyre_Bump = CreateRenderTexture(origBumpTyre, ds_Tyre);
					
					m.SetFloat("_Samples", blur / blurDownSample);
					m.SetFloat("_Angle", blur);
					m.SetFloat("_Bidirectional", 1f);
					m.SetFloat("_AlphaMultiplier", alphaMultiplier);

					NormalBlit(origBumpTyre, blitTex_Tyre_Bump, m);		// Must have a special blit to be able to blur the normalmap and keep it functional.
					
					fillTexturesArray(textures_Tyre_Bump, samples - i, blitTex_Tyre_Bump);
					
				}
			}

			if(w.brakeDisk){
				if(brakeDiskHasDiffuse){
					// **** We calculate the diffuse texture with radial blur ***
					Texture origDiffBD = tex_BrakeDisk_Diffuse;
					m = blitMat_BrakeDisk_Diffuse;
					blitTex_BrakeDisk_Diffuse = CreateRenderTexture(origDiffBD, ds_BrakeDisk);
					m.SetTexture("_MainTex", blitTex_BrakeDisk_Diffuse);
					m.SetFloat("_Samples", blur / blurDownSample);
					m.SetFloat("_Angle", blur);
					m.SetFloat("_Bidirectional", 1f);
					m.SetFloat("_AlphaMultiplier", alphaMultiplier);
					
					Graphics.SetRenderTarget(blitTex_BrakeDisk_Diffuse);
					GL.Clear(true, true, new Color(0, 0, 0, 0)); 
					Graphics.Blit(origDiffBD, blitTex_BrakeDisk_Diffuse, m);
					
					fillTexturesArray (textures_BrakeDisk_Diffuse, samples - i, blitTex_BrakeDisk_Diffuse);
					
				}
				if(brakeDiskHasBump){
					
					// **** We calculate the bump texture with radial blur ***
					Texture origBumpBD = tex_BrakeDisk_Bump;
					
					
					m = blitMat_BrakeDisk_Bump;
					blitTex_BrakeDisk_Bump = CreateRenderTexture(origBumpBD, ds_BrakeDisk);
					
					m.SetFloat("_Samples", blur / blurDownSample);
					m.SetFloat("_Angle", blur);
					m.SetFloat("_Bidirectional", 1f);
					m.SetFloat("_AlphaMultiplier", alphaMultiplier);
					
					NormalBlit(tex_BrakeDisk_Bump, blitTex_BrakeDisk_Bump, m);		// Must have a special blit to be able to blur the normalmap and keep it functional.
					
					fillTexturesArray (textures_BrakeDisk_Bump, samples - i, blitTex_BrakeDisk_Bump);
				}
			}
			
			
		}
		// we now restore the saved RenderTexture
		RenderTexture.active = rtTemp;
		
	}
	
	/// <summary>
	/// Gets the blur angle of a sample index.
	/// </summary>
	/// <returns>The blur angle.</returns>
	/// <param name="i">Index.</param>
	/// <param name="distr">Distr.</param>
	int GetSpeedFromSample(int i, SamplesDistribution distr) {
		// This repeats the blur formula from GenerateTextures, so both must change together, or
		// AngleTex gets a blur value that no longer matches the texture it darkens. The distr
		// argument is ignored; the field samplesDistribution is read.
		if(samplesDistribution == SamplesDistribution.Linear)
			return maxBlur - (int)ChangeRange(((float)maxBlur / (float)samples) * i, 0f, maxBlur, 0f, maxBlur);
		else if(samplesDistribution == SamplesDistribution.Logarithm)
			return maxBlur - (int)ChangeRange(Mathf.Log (((float)maxBlur / (float)samples) * i + 1), 0f, Mathf.Log (maxBlur), 0f, maxBlur);
		else if(samplesDistribution == SamplesDistribution.SquareRoot)
			return maxBlur - (int)ChangeRange(Mathf.Sqrt(((float)maxBlur / (float)samples) * i), 0f, Mathf.Sqrt (maxBlur), 0f, maxBlur);
		else if(samplesDistribution == SamplesDistribution.CubeRoot)
			return maxBlur - (int)ChangeRange(Mathf.Pow(((float)maxBlur / (float)samples) * i, 1f/3f), 0f, Mathf.Pow (maxBlur, 1f/3f), 0f, maxBlur);
		else
			return maxBlur - (int)ChangeRange(Mathf.Pow(((float)maxBlur / (float)samples) * i, 1f/4f), 0f, Mathf.Pow (maxBlur, 1f/4f), 0f, maxBlur); }

	public void fillTexturesArray(Texture[] texturesArray, int index, RenderTexture blitTexture) {
		if(!compressTextures){
			texturesArray[index] = blitTexture;
		}else{
			Texture2D tex2D = RenderTextureToTexture2D(blitTexture);
			// After copying, the temporary render texture is released. Without compression the
			// array keeps the render texture itself, so it must not be released then.
			tex2D.Compress(true);
			tex2D.anisoLevel = blitTexture.anisoLevel;
			tex2D.filterMode = blitTexture.filterMode;
			tex2D.Apply();
			texturesArray[index] = tex2D;
			RenderTexture.ReleaseTemporary(blitTexture);
		}
	}

    /// <summary>
    /// Delete the generated SpokesRim texture.
    /// </summary>
    void DeleteGeneratedSpinTexture() {
		if (tex_SpokesRim != null) {
			Destroy (tex_SpokesRim);
			tex_SpokesRim = null;
		}
	}

	/// <summary>
	/// Delete the generated textures.
	/// </summary>
	void DeleteGeneratedTextures() {
		DeleteGeneratedSpinTexture ();
		// lets clean up some memory
		if (textures_Rim != null) {
			foreach (Texture t in textures_Rim) {	// Deleting rim textures
				Destroy(t);
			}
			textures_Rim = null;
		}
		if (textures_SpokesSpin != null) {
			foreach (Texture t in textures_SpokesSpin) {	// Deleting SpokesSpin textures
				Destroy(t);
			}
			textures_SpokesSpin = null;
		}
		
		if (textures_Angle != null) {
			foreach (RenderTexture t in textures_Angle) {	// Deleting angle textures
				Destroy(t);
			}
			textures_Angle = null;
		}
		
		if (treadHasDiffuse && textures_Tread_Diffuse != null) {
			foreach (Texture t in textures_Tread_Diffuse) {
				Destroy(t);
			}
			textures_Tread_Diffuse = null;
		}
		
		if (treadHasBump && textures_Tread_Bump != null) {
			foreach (Texture t in textures_Tread_Bump) {
				Destroy(t);
			}
			textures_Tread_Bump = null;
		}
		
		if (tyreHasDiffuse && textures_Tyre_Diffuse != null) {
			foreach (Texture t in textures_Tyre_Diffuse) {	// Deleting Tyre textures
				Destroy(t);
			}
			textures_Tyre_Diffuse = null;
		}
		
		if (tyreHasBump && textures_Tyre_Bump != null) {
			foreach (Texture t in textures_Tyre_Bump) {	// Deleting Tyre textures
				Destroy(t);
			}
			textures_Tyre_Bump = null;
		}
		
		if (brakeDiskHasDiffuse && textures_BrakeDisk_Diffuse != null) {
			foreach (Texture t in textures_BrakeDisk_Diffuse) {	// Deleting BrakeDisk textures
				Destroy(t);
			}
			textures_BrakeDisk_Diffuse = null;
		}
		
		if (brakeDiskHasBump && textures_BrakeDisk_Bump != null) {
			foreach (Texture t in textures_BrakeDisk_Bump) {	// Deleting BrakeDisk textures
				Destroy(t);
			}
			textures_BrakeDisk_Bump = null;
		}
	}

    /// <summary>
    /// Creates the RenderTexture from a texture with a downsampling factor.
    /// </summary>
    /// <returns>The render texture.</returns>
    /// <param name="source">Source.</param>
    /// <param name="downsample">Downsample.</param>
    public RenderTexture CreateRenderTexture(Texture source, int downsample) {

		RenderTexture rt;
		if (compressTextures) {
			// With compression the target is a temporary texture that fillTexturesArray releases
			// after copying. Without it, a mipmapped and repeating texture is made, because it
			// stays in the array and is sampled directly.
			rt = RenderTexture.GetTemporary(source.width / downsample, source.height / downsample, 0);
		} else {
			rt = new RenderTexture (source.width / downsample, source.height / downsample, 0);
			rt.useMipMap = true;
			rt.autoGenerateMips = true;
			rt.Create ();
			rt.anisoLevel = 16;	
			rt.wrapMode = TextureWrapMode.Repeat;
			rt.filterMode = FilterMode.Trilinear;
		}
		return rt;
	}
    
    /// <summary>
    /// Creates a square RenderTexture with the given resolution.
    /// </summary>
    /// <returns>The render texture.</returns>
    /// <param name="res">Resolution.</param>
    public RenderTexture CreateRenderTexture(int res) {
		
		RenderTexture rt;
		if (compressTextures) {
			rt = RenderTexture.GetTemporary(res, res, 0);
		} else {
			rt = new RenderTexture (res, res, 0);
			rt.useMipMap = true;
			rt.autoGenerateMips = true;
			rt.Create ();
			rt.anisoLevel = 16;	
			rt.wrapMode = TextureWrapMode.Repeat;
			rt.filterMode = FilterMode.Trilinear;
		}
		return rt;
	}

    /// <summary>
    /// This will apply a shader to darken the texture to corresponding to the camera's angle to the wheel's axle. Adds more alpha depending on the angle and the multiplier "maxAdaptiveOcclusion", used for adaptiveOcclusion.
    /// </summary>
    /// <param name="source">Source.</param>
    /// <param name="target">Target.</param>
    /// <param name="camAngle">Cam angle.</param>
    /// <param name="blur">Blur.</param>
    public void AngleTex(Texture source, RenderTexture target, float camAngle, float blur) {
		// A new material is built for each call and destroyed at the end, so each wheel with
		// adaptive occlusion creates and frees a material every frame.
		Material m = new Material (Shader.Find ("SWE/Combine"));
		Color c = wheels [0].spokes.GetComponent<Renderer>().material.GetColor ("_Color");
		// Alpha grows linearly with the view angle, reaching its top value at 60 degrees and going
		// above it for wider angles. The bracket reduces to maxAdaptiveOcclusion minus a third of
		// the blur shortfall: with maxAdaptiveOcclusion 0.5, blur equal to maxBlur and camAngle
		// 30, alpha is 0.5 * 0.5 = 0.25.
		c.a = (camAngle / 60) * (1f - (1f-maxAdaptiveOcclusion) - (1f - blur / maxBlur) / 3f);
		m.SetColor ("_Color", c);
		
		Graphics.SetRenderTarget(target);
		GL.Clear(true, true, new Color(0, 0, 0, 0));  
		Graphics.Blit(source, target, m);
		Destroy (m);
	}

    /// <summary>
    /// Used instead of Graphics.Blit, it will unpack the normalmap before applying the corresponding shader, as it is needed by it.
    /// </summary>
    /// <param name="source">Source.</param>
    /// <param name="target">Target.</param>
    /// <param name="mat">Mat.</param>
    public void NormalBlit(Texture source, RenderTexture target, Material mat) {
		// Normal maps are unpacked before the blur and repacked after. Blurring the packed data
		// straight away would not keep it a usable normal map.
		blitTex_Unpack = RenderTexture.GetTemporary(source.width, source.height, 0);
		blitTex_Blur = RenderTexture.GetTemporary(source.width, source.height, 0);
		
		
		Graphics.SetRenderTarget(blitTex_Unpack);
		GL.Clear(true, true, new Color(0, 0, 0, 0));  
		Graphics.Blit(source, blitTex_Unpack, blitMat_Unpack);
		
		Graphics.SetRenderTarget(blitTex_Blur);
		GL.Clear(true, true, new Color(0, 0, 0, 0));  
		Graphics.Blit(blitTex_Unpack, blitTex_Blur, mat);
		
		Graphics.SetRenderTarget(target);
		GL.Clear(true, true, new Color(0, 0, 0, 0));  
		Graphics.Blit(blitTex_Blur, target, blitMat_Pack);
		
		// Both temporaries come from the pool and go back here, so each NormalBlit call leaves no
		// extra textures behind.
		RenderTexture.ReleaseTemporary(blitTex_Unpack);
		RenderTexture.ReleaseTemporary(blitTex_Blur);
	}

    /// <summary>
    /// Loads the confiuration.
    /// </summary>
    public void LoadCofig()
    {
		string config = loadConfig.text;
		// The config is one comma-separated line of 18 fields in the fixed order below. Floats
		// are read with a decimal point whatever the current culture.
		string[] sections = config.Split (","[0]);
		
		spokesNo = int.Parse (sections [0]);
		standardShader = bool.Parse (sections [1]);
		compressTextures = bool.Parse (sections [2]);
		autoGrabTextures = bool.Parse (sections [3]);
		resolution_SpokesRim = int.Parse (sections [4]);
		downSample_Rim = int.Parse (sections [5]);
		downSample_Tyre = int.Parse (sections [6]);
		downSample_Tread = int.Parse (sections [7]);
		downSample_BrakeDisk = int.Parse (sections [8]);
		
		maxBlur = int.Parse (sections [9]);
		alphaMultiplier = float.Parse (sections [10], System.Globalization.CultureInfo.InvariantCulture);
		samples = int.Parse (sections [11]);
		// Enum.Parse needs the exact enum member name, such as CubeRoot.
		samplesDistribution = (SamplesDistribution)System.Enum.Parse(typeof(SamplesDistribution), sections[12]);
		minOpacity = float.Parse (sections [13], System.Globalization.CultureInfo.InvariantCulture);
		minSpeed = float.Parse (sections [14], System.Globalization.CultureInfo.InvariantCulture);
		maxSpeed = float.Parse (sections [15], System.Globalization.CultureInfo.InvariantCulture);
		adaptiveOcclusion = bool.Parse (sections [16]);
		maxAdaptiveOcclusion = float.Parse (sections [17], System.Globalization.CultureInfo.InvariantCulture);
	}

}
