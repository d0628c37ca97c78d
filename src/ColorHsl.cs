using System;
using UnityEngine;

public class ColorHsl
{
    private int _h;
    private float _s;
    private float _l;
    private float _a;


	// Valeurs prédéfinies
	public ColorHsl ()
	{
		_h = 0;
        _s = _l = 0;
		_a = 1;
	}


	// Valeurs prédéfinies
	public ColorHsl (int _h, float _s, float _l)
	{
		this._h = _h;
        this._s = _s;
        this._l = _l;
		_a = 1;
	}


    // Appel avec Alpha
    public ColorHsl(int _h, float _s, float _l, float _a)
        : this(_h, _s, _l)
    {
		this._a = _a;
	}

	// Appel comme par référence
	public ColorHsl(ColorHsl c)
    {
		_h = c._h;
		_s = c._s;
		_l = c._l;
		_a = c._a;
	}

	// Couleur Unity en RGB
	public ColorHsl(Color c)
	{
		_a = c.a;


		// Stocker les valeurs rouge, verte et bleue du pixel courant
		float[] RGB = new float[] {c.r, c.b, c.g};
		
		// "Enregistrer" valeurs minimales et maximales
		float max = Mathf.Max (RGB);
		float min = Mathf.Min(RGB);
		float c2 = max -	min;
		
		
		// Determiner la luminosite maximale et minisuke
		_l = (min + max) / 2.0f;
		
		
		float h_ = 0.0f;
		
		if (c2 == 0) { h_ = 0; }
		else if (max == c.r) { h_ = ((c.g - c.b) / c2) % 6; }
		else if (max == c.g) { h_ = (c.b -c.r) / c2 + 2; }
		else if (max == c.b) { h_ = (c.r - c.g) / c2 + 4;}
		
		if (h_ < 0) { h_ += 6; }


		_h = (int) (60.0f*h_);
		

		if (c2 == 0) 
			_s = 0;
		else
			_s = c2 / (1 - Mathf.Abs(2 * (_l) - 1));
		
	}

    // Propriete de gestion de la teinte
    public int h {
		get { return _h; }

		set {
			if (value > 360) { value = 360; }
			if (value < 0) { value = 0; }
			
			_h = value; 
		}
	}


	// Propriete de gestion de la saturation
	public float s 
	{
		get { return _s; }
		
		set { 
			if (value > 1) { value = 1; }
			if (value < 0) { value = 0; }
			
			_s = value; 
		}
	}


	// Propriete de gestion de la luminosite
	public float l {
		get { return _l; }
		
		set { 
			if (value > 1) { value = 1; }
			if (value < 0) { value = 0; }
			
			_l = value; 
		}
	}


	// Propriete de gestion de l'alpha
	public float a {
		get { return _a; }
		
		set { 
			if (value > 1) { value = 1; }
			if (value < 0) { value = 0; }
			
			_a = value; 
		}
	}

	// Renvoyer la couleur RGB
	public Color getRGBColor()
	{

		//Convertir les valeurs en RGB
		float C = _s * (1 - Mathf.Abs(2 * _l - 1));

		float H2 = _h / 60.0f;

		float X = C * (1 - Mathf.Abs(H2 % 2 - 1));

		float R1 = 0;
		float G1 = 0;
		float B1 = 0;

		if (H2 < 1)
		{
			R1 = C;
			G1 = X;
		}
		else if (H2 < 2)
		{
			R1 = X;
			G1 = C;
		}
		else if (H2 < 3)
		{
			G1 = C;
			B1 = X;
		}
		else if (H2 < 4)
		{
			G1 = X;
			B1 = C;
		}
		else if (H2 < 5)
		{
			R1 = X;
			B1 = C;
		}
		else
		{
			R1 = C;
			B1 = X;
		}

		float m = _l - (0.5f * C);


		float R = R1 + m;
		float G = G1 + m;
		float B = B1 + m;


		return new Color(R, G, B, _a);
	}


	public override String ToString()
	{
		return String.Format("HSL({0:F3}, {1:F3}, {2:F3}, {3:F3})", _h, _s, _l, _a);
	}
}
