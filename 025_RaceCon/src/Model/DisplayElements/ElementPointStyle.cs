namespace RaceCon.Model.DisplayElements
{

}
