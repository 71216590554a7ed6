// Transforms each vertex by WorldViewProj and colours it from TextureMap.
float4x4 WorldViewProj;
texture TextureMap;

sampler TextureSampler = sampler_state
{
    Texture = <TextureMap>;
    MinFilter = Linear;
    MagFilter = Linear;
    MipFilter = Linear;
};

struct VS_OUTPUT
{
    float4 Position : POSITION;
    float2 TexCoord : TEXCOORD0;
};

VS_OUTPUT VS(float4 position : POSITION, float2 texCoord : TEXCOORD0)
{
    VS_OUTPUT output;
    output.Position = mul(position, WorldViewProj);
    output.TexCoord = texCoord;
    return output;
}

float4 PS(float2 texCoord : TEXCOORD0) : COLOR0
{
    return tex2D(TextureSampler, texCoord);
}

technique PositionTexture
{
    pass P0
    {
        VertexShader = compile vs_1_1 VS();
        PixelShader = compile ps_1_1 PS();
    }
}
