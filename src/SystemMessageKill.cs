/*
 * Kill-feed entry showing killer and victim names in team colours with a weapon mark between them.
 * It removes itself through the inherited timer started in Start.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class SystemMessageKill : SystemMessage 
{
    public UILabel from;
    public UILabel to;
    public UISprite weapon;

    /// <summary>
    /// Indexed 0 for no team, 1 for red and 2 for blue, so at least three colours are needed.
    /// </summary>
    public Color[] teamNameColor = new Color[3];

    private bool isUpdate = false;

    private StringBuilder sb = new StringBuilder();

    void Start()
    {
        StartCoroutine("AutoRemove");
    }

    void Update()
    {
        // This guard makes the anchor and pixel-perfect fix run only on the first Update.
        if (isUpdate == true) return;
        isUpdate = true;

        weapon.rightAnchor.absolute = -12;

        weapon.MakePixelPerfect();
    }

    public void Initialize(PhotonPlayer from, PhotonPlayer to, string weapon)
    {
        this.from.text = from.name;
        sb.Append("Mark_");
        // Example: weapon "X" selects sprite "Mark_X".
        sb.Append(weapon);
        this.weapon.spriteName = sb.ToString();
        // Clears the builder so it can be reused on another call.
        sb.Length = 0;

        this.to.text = to.name;

        this.from.color = GetTeamNameColor(from.GetTeam());
        this.to.color = GetTeamNameColor(to.GetTeam());
    }

    private Color GetTeamNameColor(PunTeams.Team team)
    {
        int index = 0;

        // Any team other than red or blue falls back to index 0.
        if (team == PunTeams.Team.none) index = 0;
        else if (team == PunTeams.Team.red) index = 1;
        else if (team == PunTeams.Team.blue) index = 2;

        return teamNameColor[index];
    }

    public override IEnumerator AutoRemove()
    {
        return base.AutoRemove();
    }

    public override void Remove()
    {
        base.Remove();
    }
}
